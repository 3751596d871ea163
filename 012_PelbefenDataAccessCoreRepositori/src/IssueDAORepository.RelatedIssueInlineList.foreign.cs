using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Returns one page of issues related through parent, child or type filters, restricted to
        /// what the base query lets this user see, plus the filtered count before paging.
        /// </summary>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetRelatedIssues(RequestQuery dataQuery, GetIssueRelatedIssueInlineListQuery q, Guid userId, bool myIssues = false, int accessLevels = (int)RecordVisibilityOption.Self)
        {
            var acl = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();
            var assigneeChangedBy = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
            var observedBy = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);
            // Null when the user is not found or has no memberships; the base query receives that
            // null as is.
            var groups = _context.Person
                .Include(x => x.UserGroupMember)
                .FirstOrDefault(x => x.Id == userId)
            ?.UserGroupMember?.Select(g => g.UserGroupId).ToList();

            var query = await CreateBaseQueryForGetAll(dataQuery, acl, assigneeChangedBy, observedBy, userId, myIssues, accessLevels, groups);

            if (q.ParentIssueId is not null)
            {
                // Both filters may apply together, so an issue must match every supplied relation.
                query = query.Where(x => x.IssueRelationIssue.Any(y => y.ParentIssueId == q.ParentIssueId.Value));
            }

            if (q.ChildIssueId is not null)
            {
                query = query.Where(x => x.IssueRelationParentIssue.Any(y => y.IssueId == q.ChildIssueId.Value));
            }
            if (q.IssueTypeSystemCode is not null)
            {
                // An unknown type code yields the default Guid, so the filter matches no issues
                // and the list comes back empty.
                var issueTypeId = await _context.IssueType.Where(x => x.SystemTypeCode == q.IssueTypeSystemCode).Select(x => x.Id).FirstOrDefaultAsync();
                query = query
                    .Where(x => x.IssueTypeId == issueTypeId);
            }
                // Newest first by default; ApplyDataQuery is applied afterwards and may add its
                // own ordering and paging.
                query = query.OrderByDescending(x => x.CreatedDate);
                var queryframe = query.ApplyDataQuery(dataQuery).Select(x => new IssueRelatedIssueDto
                {
                    Id = x.Id,
                    Number = x.Number,
                    DueDate = x.DueDate,
                    IssueAssigneePerson = string.Join(", ", x.IssueRelationIssue.Where(r => r.PersonId.HasValue && r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(r => r.Person.FirstName + " " + r.Person.LastName)),
                    IssueAssigneeGroup = x.AssigneeGroupId.HasValue ? x.AssigneeGroup.DisplayName : "",
                    IssueStatusColor = x.IssueStatusId.HasValue ? x.IssueStatus.Color : string.Empty,
                    IssueTypeName = x.IssueType.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text,
                    IssueTypeIcon = x.IssueType.Icon,
                    Subject = x.Subject,
                });

            var result = new DataAccessResult<IssueRelatedIssueDto>(await queryframe.ToListAsync());

            // Counts without paging so the grid can show the total across all pages.
            result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());



            return result;
        }
    }
}
