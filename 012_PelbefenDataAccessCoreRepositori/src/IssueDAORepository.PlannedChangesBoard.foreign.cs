using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Lists this user's planned changes for the board, limited by access, an optional date
        /// range and optional configuration items, and sets the total count for paging.
        /// </summary>
        public async Task<DataAccessResult<PlannedChangesDto>> GetBoard(DataQuery dataQuery, Guid userId, DateTime? startDate, DateTime? endDate, List<Guid>? configurationItemFilter, bool myIssues = false, List<AccessLevel> accessLevels = null!)
        {
            // Attribute definitions for help-desk issues, passed to the base query along with the
            // assignee and observer contexts.
            var assignee = await _context.AttributeDefinition.Where(x => x.BusinessObject == BusinessObject.Issue && x.Module == Module.HelpDesk).ToListAsync();
            var issueAssignee = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
            var issueObserver = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

            // The result is null when the person is not found or has no group members.
            var userGroups = _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId)?.UserGroupMember?.Select(x => x.UserGroupId).ToList();
            var dataQueryResponse = await CreateBaseQueryForGetAll(dataQuery, assignee, issueAssignee, issueObserver, userId, myIssues, accessLevels, userGroups);

            IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> query = dataQueryResponse;
            if (startDate.HasValue && endDate.HasValue)
            {
                // Both bounds are cut to midnight and the end day is taken whole, up to the next
                // midnight; the range applies only when both dates are given.
                query = query.Where(x => x.PlannedChangeDate >= startDate.Value.Date && x.PlannedChangeDate < endDate.Value.Date.AddDays(1));
            }

            if (configurationItemFilter?.Any() == true)
            {
                // A relation with no configuration item is compared as Guid.Empty.
                query = query.Where(x => x.IssueRelationIssue.Any(y => configurationItemFilter.Contains(y.ConfigurationItemId ?? Guid.Empty)));
            }

            var entites = await query.ApplyDataQuery(dataQuery).AsNoTracking().Select(x => new PlannedChangesDto
            {
                Id = x.Id,
                ReporterName = x.Reporter.FirstName + " " + x.Reporter.LastName,
                Color = "",
                StatusCode = x.IssueStatus.SystemStatusCode,
                Title = x.Subject,
                PlannedDate = x.PlannedChangeDate
            }).ToListAsync();
            var result = new DataAccessResult<PlannedChangesDto>(entites);
            // Loads configuration item links in one query for the page's issue ids only, rather
            // than one query per issue.
            var configurationItems = await _context.IssueRelation.Where(x => x.IssueId != null && x.ConfigurationItemId != null && entites.Select(y => y.Id).Contains(x.IssueId.Value)).Select(x => new { x.IssueId, ConfigurationItemName = x.ConfigurationItem.DisplayValue, x.ConfigurationItemId }).ToListAsync();
            entites.ForEach(e => e.ConfigurationItems = configurationItems.Where(x => x.IssueId == e.Id).Select(x => new NameGuidPair { Id = x.ConfigurationItemId, Name = x.ConfigurationItemName, Value = x.IssueId }).ToList());
            // The count uses the same filtered query with sorts, filters and includes but no
            // paging, so the total covers every match, not just the current page.
            result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return result;
        }
    }
}
