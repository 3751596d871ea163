/*
 * Lists the incidents linked to one configuration item through issue relations. It keeps only
 * related issues whose type has the incident system code and returns each one's id, creation date
 * and closing date as an IssueMetricsReport, oldest first.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Rows are read with the synchronous ToList and only then sorted in memory by CreatedDate,
        /// oldest first. The earlier null check makes the CreatedDate cast hold for every row. An
        /// item with no matching incidents gives an empty list.
        /// </summary>
        public async Task<List<IssueMetricsReport>> GetIssueMetricsReport(Guid configurationItemId)
        {
            // Only incidents with a creation date count; the closing date may stay null while the
            // incident is open.
            var data = _context.IssueRelation.AsNoTracking()
                .Include(x => x.Issue)
                .Where(x => x.ConfigurationItemId == configurationItemId)
                .Where(x => x.Issue != null && x.Issue.CreatedDate != null)
                .Where(x => x.Issue.IssueType.SystemTypeCode == IssueTypeCode.Incident)
                .Select(x => new IssueMetricsReport(x.Issue.Id, (DateTime)x.Issue.CreatedDate, x.Issue.ClosedDate)).ToList().OrderBy(x=>x.CreatedDate).ToList();

            return data;
        }
    }
}
