/*
 * Looks up the display name of an issue's priority in a requested language with a single query
 * against the issue set.
 */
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
		/// <summary>
		/// Returns null when the issue is missing, has no priority, or has no name entry in the
		/// user's language.
		/// </summary>
		public async Task<string> GetIssuePriorityNameAsync(Guid issueId, LanguageCode userLanguage)
		{
			// Issues without IssuePriorityId are filtered out before the lookup. The first Select
			// picks the priority name entry whose LanguageCode matches, and the second reads its
			// Text. FirstOrDefaultAsync takes the one row the id filter can match.
			return await GetEntityRepository()
			.Where(x => x.Id == issueId && x.IssuePriorityId.HasValue)
			.Select(x => x.IssuePriority.Name.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
			.Select(x => x.Text)
			.FirstOrDefaultAsync();
		}
		}
		}
