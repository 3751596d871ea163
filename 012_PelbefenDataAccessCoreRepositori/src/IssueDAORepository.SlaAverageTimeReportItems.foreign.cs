using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// aggregate and subAggregate are grouping codes; a grouping field is filled only when either
    /// code selects it, so unrequested groupings stay null.
    /// </summary>
    async Task<List<ReportSLAAverageTimeItem>> GetSLAAverageTimeReportDataAsync(Guid? userId, DataQuery dataQuery, int aggregate, int? subAggregate, bool myIssues = false)
    {
        var issueReporterPersonAggregate = aggregate == 13 || subAggregate == 13;
        var issueAssigneePersonAggregate = aggregate == 6 || subAggregate == 6;
        var issueAssigneeGroupAggregate = aggregate == 7 || subAggregate == 7;
        var issueCategoryAggregate = aggregate == 5 || subAggregate == 5;
        var issuePriorityAggregate = aggregate == 8 || subAggregate == 8;
        var issueImpactAggregate = aggregate == 9 || subAggregate == 9;
        List<Guid>? manager = null;
        List<Guid>? subordinatesIds = null;
        // Without a userId, manager and subordinatesIds stay null when passed to
        // ApplyHorizonFilter.
        if (userId.HasValue)
        {
            manager = await _context.UserGroup
                .Where(x => x.UserGroupMember.Any(x => x.PersonId == userId))
                .Select(x => x.Id)
                .ToListAsync();
            var organizationPersonDAO = new OrganizationPersonDAORepository(_context, mapper);
            var obj = await organizationPersonDAO.GetAllManagerSubordinateDictionary([userId.GetValueOrDefault()]);
            // The dictionary lookup throws if the result holds no entry for the user.
            subordinatesIds = obj[userId.GetValueOrDefault()];
            // The user is removed from their own subordinate list, so the list holds only other
            // people.
            _ = subordinatesIds.Remove(userId.GetValueOrDefault());
        }

        // Every form attribute is loaded so that the filter builder can register filter and sort
        // handlers for attribute fields.
        var attributeDefinitions = await _context.FormAttribute
            .Select(c => c.Attribute)
            .ToListAsync();

        IQueryable<IssueEF> entityRepository = GetEntityRepository();

        entityRepository = entityRepository.Where(x => x.IsTemplate == false);

        DataFilterBuilder<IssueEF> filterBuilder = new DataFilterBuilder<IssueEF>()
                                                            .AddAttributesFilterAndSortHandlers(attributeDefinitions, _context)
                                                            .AddIssueAssetAttributesFilterHandlers()
                                                            .AddHorizonAttribiutesFilterHandlers();

        ApplyDataSourceRequestFilter(filterBuilder, dataQuery);
        ApplyHorizonFilter(filterBuilder, userId, manager, subordinatesIds);

        // The filter builder is built and applied to dataQuery.DataSourceRequest before
        // ApplyDataQuery reads that query below.
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        entityRepository = entityRepository.ApplyDataQuery(dataQuery);

        if (myIssues)
            entityRepository = entityRepository.Where(c => c.AuthorId == userId || c.ReporterId == userId);

        // Only issues with at least one timer in SLA status 3 are returned; an issue without one
        // yields no row at all, rather than a row with null times.
        return await entityRepository.Where(x => x.IssueSLA.Where(x => x.SLAStatus == 3).Any())
            .Select(x => new ReportSLAAverageTimeItem
            {
                SLAResponseTime = x.IssueSLA.Any(x => x.SLAStatus == 3 && x.SLADefinition.SLAAction == Domain.Entities.HelpDdesk.SLAAction.RecordAssigned)
                                ? x.IssueSLA.Where(x => x.SLAStatus == 3 && x.SLADefinition.SLAAction == Domain.Entities.HelpDdesk.SLAAction.RecordAssigned)
                                            .OrderByDescending(y => y.StartDate).FirstOrDefault().ElapsedTimeInSeconds
                                : null,
                SLAResolutionTime = x.IssueSLA.Any(x => x.SLAStatus == 3 && x.SLADefinition.SLAAction == Domain.Entities.HelpDdesk.SLAAction.RecordResolved)
                                        ? x.IssueSLA.Where(x => x.SLAStatus == 3 && x.SLADefinition.SLAAction == Domain.Entities.HelpDdesk.SLAAction.RecordResolved)
                                                .OrderByDescending(y => y.StartDate).FirstOrDefault().ElapsedTimeInSeconds
                                        : null,
                IssueCategoryId = issueCategoryAggregate ? x.IssueCategoryId : null,
                AssigneeGroupId = issueAssigneeGroupAggregate ? x.AssigneeGroupId : null,
                IssuePriorityId = issuePriorityAggregate ? x.IssuePriorityId : null,
                IssueImpactId = issueImpactAggregate ? x.IssueImpactId : null,
                IssuePriorityWeight = x.IssuePriorityId.HasValue ? x.IssuePriority.Weight : 0,
                IssueImpactWeight = x.IssueImpactId.HasValue ? x.IssueImpact.Weight : 0,
                AssigneePersonIds = issueAssigneePersonAggregate
                                        ? x.IssueRelationIssue.Where(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == Pelbefen.Shared.IssuePersonRelationContextCode.Assignee).Select(y => y.PersonId.Value).ToList()
                                        : null,
                ReporterPersonId = issueReporterPersonAggregate ? (Guid?)x.Reporter.Id : null,
                CreatedDate = x.CreatedDate,
            })
            .ToListAsync();
    }
}
