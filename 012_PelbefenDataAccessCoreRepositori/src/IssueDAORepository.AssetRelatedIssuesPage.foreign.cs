/*
 * Returns the issues linked to one asset as related-issue DTOs, limited to what the given user may
 * see at the requested access level. It loads the form attribute definitions, the assignee and
 * observer relation contexts and the user's group ids, then passes them to
 * CreateBaseQueryForGetAll. It narrows that query to the asset and applies the caller's data
 * query. The result is projected to IssueRelatedIssueDto, and a separate count query sets the
 * total.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        public async Task<DataAccessResult<Pelbefen.Web.DTO.HelpDesk.Issue.IssueRelatedIssueDto>> GetAllRelatedIssuesAsync(DataAccessQuery dataQuery, Guid assetId, Guid userId, AccessLevels accessLevels = AccessLevels.Read)
        {
            var validAttributeDefinitions = await _context.FormAttribute
                                                               .Select(c => c.Attribute)
                                                               .ToListAsync();

            var assigneeRelationContext = await _context.IssueRelationContext
                .FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);

            var observerRelationContext = await _context.IssueRelationContext
                .FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);


            // The user is loaded without await; if no person has this id, userGroupIds stays null
            // and is passed on as null.
            var user = _context.Person
                .Include(x => x.UserGroupMember)
                .FirstOrDefault(x => x.Id == userId);
            var userGroupIds = user?.UserGroupMember?.Select(x => x.MemberUserGroupId).ToList();


            IQueryable<IssueEF> entities = await CreateBaseQueryForGetAll(
                dataQuery,
                validAttributeDefinitions,
                assigneeRelationContext,
                observerRelationContext,
                userId,
                skipNoRolePermission: false,
                accessLevels: accessLevels,
                userGroupIds: userGroupIds);

            // An issue is kept when any of its relation rows points at the asset, so an issue with
            // several such rows still appears once.
            entities = entities.Where(x => x.IssueRelationIssue.Any(r => r.AssetId == assetId));

            var query = entities.ApplyDataQuery(dataQuery);

            // Assignee names are joined with ", ", so two assignees give "Ann Lee, Bo Kim". A
            // missing assignee group or status gives an empty string, while a missing reporter
            // gives null.
            var data = await query.Select(x => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueRelatedIssueDto
            {
                Id = x.Id,
                Number = x.Number,
                DueDate = x.DueDate,
                IssueAssigneePerson = string.Join(", ", x.IssueRelationIssue.Where(r => r.PersonId != null &&
                    r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(r => r.Person.FirstName + " " + r.Person.LastName)),
                IssueAssigneeGroup = x.AssigneeGroupId != null ? x.AssigneeGroup.DisplayName : "",
                IssueStatusColor = x.IssueStatusId != null ? x.IssueStatus.Color : string.Empty,
                IssueTypeName = x.IssueType.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text,
                IssueTypeIcon = x.IssueType.Icon,
                Subject = x.Subject,
                ReporterName = x.ReporterId != null ? x.Reporter.FullName : null,
                IssueStatusName = x.IssueStatusId != null ? x.IssueStatus.Name.Entries.Where(e => (int)e.LanguageCode == (int)_context.UserLanguage).Select(e => e.Text).FirstOrDefault() : "",
                CreatedDate = x.CreatedDate
            }).ToListAsync();

            var result = new DataAccessResult<Pelbefen.Web.DTO.HelpDesk.Issue.IssueRelatedIssueDto>(data);

            // The total is counted from entities with only the request's sorts, filters and
            // includes applied, not from query, so it may differ from the number of rows in data.
            result.SetTotalCount(await entities.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return result;
        }
    }
}
