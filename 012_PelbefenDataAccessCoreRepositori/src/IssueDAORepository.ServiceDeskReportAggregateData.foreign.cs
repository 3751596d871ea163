using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Returns one row per visible, filtered ticket; only fields needed by the grouping or
        /// sub-grouping are filled, all others stay null.
        /// </summary>
        public async Task<List<ServiceDeskReportDataItem>> GetAggregateDataAsync(
            Pelbefen.Utilities.DataQueries.DataQuery dataQuery,
            Guid? userId,
            bool myIssues,
            List<IssueDataAccessLevel> accessLevels,
            int aggregate,
            int? subAggregate)
        {
            // Each flag is true if either the grouping or the sub-grouping asks for that field; an
            // unmatched code sets no flag, so the row carries only id, dates and questionnaire
            // flag.
            var issueTypeAggregate = aggregate == 10 || subAggregate == 10;
            var issueCategoryAggregate = aggregate == 5 || subAggregate == 5;
            var issuePriorityAggregate = aggregate == 8 || subAggregate == 8;
            var issueImpactAggregate = aggregate == 9 || subAggregate == 9;
            var issueAssigneePersonAggregate = aggregate == 6 || subAggregate == 6;
            var issueAssigneeGroupAggregate = aggregate == 7 || subAggregate == 7;
            var issueReporterPersonAggregate = aggregate == 13 || subAggregate == 13;
            var configurationItemAggregate = aggregate == 16 || subAggregate == 16;
            var assetAggregate = aggregate == 17 || subAggregate == 17;
            var reporterOrganizationAggregate = aggregate == 18 || subAggregate == 18;

            // Visibility comes from the user, the my-tickets switch and the access levels before
            // the caller's filters are applied.
            var rawResult = await this.CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);
            // The flags are plain booleans captured in the projection, so each ternary picks one
            // branch per query instead of per row; skipped collections are never loaded.
            var result = await rawResult
            .ApplyDataQuery(dataQuery)
                .Select(x => new ServiceDeskReportDataItem
                {
                    IssueId = x.Id,
                    IssueTypeId = issueTypeAggregate ? x.IssueTypeId : null,
                    IssueCategoryId = issueCategoryAggregate ? x.IssueCategoryId : null,
                    IssuePriorityId = issuePriorityAggregate ? x.IssuePriorityId : null,
                    IssueImpactId = issueImpactAggregate ? x.IssueImpactId : null,
                    AssigneePersonIds = issueAssigneePersonAggregate ? x.IssueRelationIssue.Where(y => y.PersonId != null && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.PersonId.Value).ToList() : null,
                    AssigneeGroupId = issueAssigneeGroupAggregate ? x.AssigneeGroupId : null,
                    CreatedDate = x.CreatedDate,
                    ClosedDate = x.ClosedDate,
                    IsQuestionnaireFill = x.IsQuestionnaireFill,
                    ReporterPersonId = issueReporterPersonAggregate ? x.Reporter.Id as Guid? : null,
                    ConfigurationItemIds = configurationItemAggregate ? x.IssueRelationIssue.Where(y => y.ConfigurationItemId != null).Select(x => x.ConfigurationItemId.Value).ToList() : null,
                    AssetIds = assetAggregate ? x.IssueRelationIssue.Where(y => y.AssetId != null).Select(x => x.AssetId.Value).ToList() : null,
                    ReporterOrganizationId = reporterOrganizationAggregate ? x.ReporterOrganization.Id as Guid? : null
                })
            .ToListAsync();

            // The list holds one element per ticket; a ticket with several assignees,
            // configuration items or assets keeps them as lists in one row rather than being
            // repeated.
            return result;
        }
    }
}
