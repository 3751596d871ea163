using LinqKit;
using System.Linq.Expressions;

using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;

using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk;

using System.Data.Common;
using System.Linq;

using Microsoft.Data.SqlClient;

using Npgsql;

using System.Data;


using Pelbefen.DataAccess.Entities.Models.Translations;
using Microsoft.EntityFrameworkCore.Storage;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

		public async Task<List<Web.DTO.CMDB.Protocol.IssueProtocolDto>> GetIssueProtocolAsync(List<Guid> issueIds, int? top)
		{

			// A null or empty list means every issue, gathered newest first.
			if ((issueIds?.Count ?? 0) == 0)
				issueIds = await GetQueryable()
					.OrderByDescending(x => x.Created)
					.Select(x => x.Id)
					.ToListAsync();

			// At most top rows are taken, or 5000 when top is null; the rows come back sorted
			// oldest first.
			var result = await GetQueryable()
				.Where(x => issueIds.Contains(x.Id))
				.Include(x => x.IssueType.Name.Entries)
				.Include(x => x.IssueCmdbConfigurationItemConnections)
					.ThenInclude(x => x.ConfigurationItem)
				.Take(top ?? 5000)
				.OrderBy(x => x.Created)
				.Select(x => x.ToProtocolDto())
				.ToListAsync();

			// This issues one history query per linked configuration item, so the cost grows with
			// the number of links.
			foreach (var issue in result)
				foreach (var ciProtocol in issue.ConfigurationItems)
				{
					// The upper bound is one millisecond before the issue was created, so
					// attribute changes stamped at the exact creation instant are left out of the
					// log.
					var actionAttributes = await GetAttributeProtocolByCiHistoryIdAsync(ciProtocol.ConfigurationItemId, null, issue.Created.AddMilliseconds(-1));
					// Changes already on the item are kept, and the history changes are appended
					// after them.
					ciProtocol.Changes = ciProtocol.Changes == null ? actionAttributes : [.. ciProtocol.Changes, .. actionAttributes];
				}

			return result;

		}
    }
}
