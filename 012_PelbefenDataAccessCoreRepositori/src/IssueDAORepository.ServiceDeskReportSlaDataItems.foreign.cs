using LinqKit;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;

using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Returns one row per ticket that passes the base query and the grid request. Grouping fields
    /// the report does not ask for come back null, so fewer columns are projected.
    /// </summary>
    public async Task<List<ServiceDeskReportSLADataItem>> GetServiceDeskReportSLADataItemsAsync(DataSourceRequest dataQuery, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false, IEnumerable<ObjectAccessLevelEF>? accessLevels = null)
    {
        // Access filtering is applied here, before the grid request, so paging and sorting only
        // see tickets the caller may view.
        var query = await this.CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

        // Aggregate flags
        var issueTypeAggregate = aggregate == 10 || subAggregate == 10;
        // A field is loaded when either the main or the sub grouping asks for it, so two groupings
        // can be combined in one report.
        var issueCategoryAggregate = aggregate == 5 || subAggregate == 5;
        var issuePriorityAggregate = aggregate == 8 || subAggregate == 8;
        var issueImpactAggregate = aggregate == 9 || subAggregate == 9;
        var issueAssigneePersonAggregate = aggregate == 6 || subAggregate == 6;
        var issueAssigneeGroupAggregate = aggregate == 7 || subAggregate == 7;
        var issueReporterCompanyAggregate = aggregate == 11 || subAggregate == 11;

        // The SLA flags skip agreements with Stopped status, so a ticket whose only agreements are
        // stopped reads as having none. HasAnySla still counts those stopped agreements. An
        // agreement counts as exceeded only when elapsed time is strictly greater than its
        // duration, so at 3600 of 3600 seconds it is still within time.
        return await query
            .ApplyDataQuery(dataQuery)
            .Select(x => new ServiceDeskReportSLADataItem
            {
                IssueId = x.Id,
                HasSLAInResponse = x.IssueSLA.Any(i => i.SLADefinition.SLAAction == Shared.Entities.Enums.Deployment.SLAAction.ResponseTimeAgreement && i.SLAStatus != Shared.Entities.Enums.Deployment.SLAStatus.Stopped),
                SLAExpiredInResponse = x.IssueSLA.Where(x => x.SLADefinition.SLAAction == Shared.Entities.Enums.Deployment.SLAAction.ResponseTimeAgreement && x.ElapsedTimeInSeconds > x.DurationInSeconds && x.SLAStatus != Shared.Entities.Enums.Deployment.SLAStatus.Stopped).Any(),
                HasSLAInResolution = x.IssueSLA.Where(x => x.SLADefinition.SLAAction == Shared.Entities.Enums.Deployment.SLAAction.ResolutionTimeAgreement && x.SLAStatus != Shared.Entities.Enums.Deployment.SLAStatus.Stopped).Any(),
                SLAExpiredInResolution = x.IssueSLA.Where(x => x.SLADefinition.SLAAction == Shared.Entities.Enums.Deployment.SLAAction.ResolutionTimeAgreement && x.ElapsedTimeInSeconds > x.DurationInSeconds && x.SLAStatus != Shared.Entities.Enums.Deployment.SLAStatus.Stopped).Any(),
                IssueTypeId = issueTypeAggregate ? x.IssueTypeId : null,
                IssueCategoryId = issueCategoryAggregate ? x.IssueCategoryId : null,
                ReporterCompany = issueReporterCompanyAggregate ? x.ReporterCompany : null,
                AssigneePersonIds = issueAssigneePersonAggregate
                    ? x.IssueRelationIssue.Where(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.PersonId!.Value).ToList()
                    : null,
                AssigneeGroupId = issueAssigneeGroupAggregate ? x.AssigneeGroupId : null,
                IssuePriorityId = issuePriorityAggregate ? x.IssuePriorityId : null,
                IssueImpactId = issueImpactAggregate ? x.IssueImpactId : null,
                WorkflowStageId = x.WorkflowStageId,
                ClosedDate = x.ClosedDate,
                CreatedDate = x.CreatedDate,
                HasAnySla = x.IssueSLA.Any()
            })
            .ToListAsync();
    }
}
