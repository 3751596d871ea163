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
        /// Lists issues for one user as a page, with access-level filtering applied after the base
        /// query and before paging and mapping.
        /// </summary>
        public async Task<DataAccessResult<Issue>> GetAll(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        {
            var attributeDefinitionIds = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            var relationContextAssignee = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
            var relationContextObserver = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

            var me = _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId);

            // Null when userId is null or matches no person; the base query then gets no group
            // ids.
            var myGroupIds = me?.UserGroupMember?.Select(x => x.UserGroupId).ToList();

            var query = await CreateBaseQueryForGetAll(dataQuery, attributeDefinitionIds, relationContextObserver, relationContextAssignee, userId, myIssues, accessLevels, myGroupIds);

            // Access levels are applied to the already built base query, so both steps restrict
            // the result.
            var query1 = await FilterByAccessLevel(query, userId, accessLevels);

            return await ToResult.QueryableListAsyncWithNavigational(query1, dataQuery, _mapper);
        }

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
