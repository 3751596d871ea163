using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System.Data;
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.DataAccess.Core.Repositories
{

    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Adds eager loads for the related data named in dataQuery.With and returns the widened
        /// query.
        /// </summary>
        private IQueryable<IssueEF> ApplyWith(IQueryable<IssueEF> query, DataQuery dataQuery)
        {
            bool performAdditionalInclude = false;

            // Each recognised name is removed from dataQuery.With as it is handled, so after this
            // method the list holds only names not handled here. A name that is absent leaves the
            // query unchanged.
            if (dataQuery.With?.Remove("IssueSLA.SLADefinition") == true)
            {
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.SLADefinition);
            }

            // The issue query handler asks for the definition with its name entries under this path.
            if (dataQuery.With?.Remove("IssueSLA.SLADefinition.Name.Entries") == true)
            {
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.SLADefinition)
                    .ThenInclude(c => c.Name)
                    .ThenInclude(c => c.Entries);
            }

            if (dataQuery.With?.Remove("IssueSLA.IssueSLAHistory") == true)
            {
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.IssueSLAHistory);
            }

            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {
                query = query
                    .Include(c => c.AttributeValues)
                    .ThenInclude(x => ((AttributeValueEF<IssueEF>)x).Definition);
            }

            if (dataQuery.With?.Remove("AttributeValues.Attribute.Name.Entries") == true)
            {
                query = query
                    .Include(c => c.AttributeValues)
                    .ThenInclude(x => ((AttributeValueEF<IssueEF>)x).Definition)
                    .ThenInclude(x => x.Label)
                    .ThenInclude(x => x.Entries);
            }

            if (dataQuery.With?.Remove("Documents") == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Document);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove("ObserverGroups") == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).UserGroup);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove(COST_CENTERS_ATTRIUBUTE_NAME) == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).CostCenter);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove("Issues") == true)
            {
                query = query
                    .Include(c => c.IssueRelationParentIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Issue);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove("Organizations") == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Organization);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove("ServiceCompanies") == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Organization);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove(ASSETS_ATTRIUBUTE_NAME) == true)
            {
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Asset);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove(CONFIGURATION_ITEMS_ATTRIUBUTE_NAME) == true)
            {
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).ConfigurationItem);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove(ASSIGNEE_PERSON_ATTRIUBUTE_NAME) == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Person);
                performAdditionalInclude = true;
            }

            if (dataQuery.With?.Remove("Persons") == true)
            {
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Person);
                performAdditionalInclude = true;
            }

            // Every relation include above also needs the relation's context row, so it is loaded
            // once here if any of them ran, rather than in each branch.
            if (performAdditionalInclude)
            {
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).IssueRelationContext);

            }

            return query;
        }


        /// <summary>
        /// Filters of the advanced filter panel on issues (members "HorizonFilter.*", see
        /// HorizonFilter.Issue): plain fields, related people and groups, and the scope filters
        /// "my issues" and "issues of my subordinates" for the given user.
        /// </summary>
        private void ApplyHorizonFilter(DataFilterBuilder<IssueEF> filterBuilder,
            Guid? userId = null,
            List<Guid>? userGroupIds = null,
            List<Guid>? userSubordinates = null)
        {
            var me = userId ?? Guid.Empty;
            var subordinates = userSubordinates ?? [];
            var assignee = Pelbefen.Shared.IssuePersonRelationContextCode.Assignee;
            var observer = Pelbefen.Shared.IssuePersonRelationContextCode.Observer;

            filterBuilder.AddFilterProvider(descriptor =>
            {
                var text = descriptor.Value?.ToString() ?? string.Empty;
                var ids = text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => Guid.TryParse(p.Trim(), out var g) ? g : (Guid?)null)
                    .Where(g => g.HasValue).Select(g => g!.Value).ToList();
                var flag = !bool.TryParse(text, out var b) || b;
                DateTime? date = DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : null;

                Expression<Func<IssueEF, bool>>? byDate(Expression<Func<IssueEF, DateTime?>> field)
                {
                    if (date == null) return null;
                    var day = date.Value.Date;
                    var next = day.AddDays(1);
                    Expression<Func<DateTime?, bool>> test = descriptor.Operator switch
                    {
                        FilterOperator.IsGreaterThan => v => v >= next,
                        FilterOperator.IsGreaterThanOrEqualTo => v => v >= day,
                        FilterOperator.IsLessThan => v => v < day,
                        FilterOperator.IsLessThanOrEqualTo => v => v < next,
                        _ => v => v >= day && v < next
                    };
                    var visitor = new SubstExpressionVisitor();
                    visitor.subst[test.Parameters[0]] = field.Body;
                    var body = visitor.Visit(test.Body);
                    return Expression.Lambda<Func<IssueEF, bool>>(body, field.Parameters);
                }

                return descriptor.Member switch
                {
                    HorizonFilter.Issue.Description => x => x.DescriptionPlainText.Contains(text),
                    HorizonFilter.Issue.Number => x => x.Number.Contains(text),
                    HorizonFilter.Issue.Subject => x => x.Subject.Contains(text),
                    HorizonFilter.Issue.IssueTypeId => x => x.IssueTypeId.HasValue && ids.Contains(x.IssueTypeId.Value),
                    HorizonFilter.Issue.IssueCategoryId => x => x.IssueCategoryId.HasValue && ids.Contains(x.IssueCategoryId.Value),
                    HorizonFilter.Issue.IssueUrgencyId => x => x.IssueUrgencyId.HasValue && ids.Contains(x.IssueUrgencyId.Value),
                    HorizonFilter.Issue.IssueImpactId => x => x.IssueImpactId.HasValue && ids.Contains(x.IssueImpactId.Value),
                    HorizonFilter.Issue.IssueStatusId => x => x.IssueStatusId.HasValue && ids.Contains(x.IssueStatusId.Value),
                    HorizonFilter.Issue.IssuePriorityId => x => x.IssuePriorityId.HasValue && ids.Contains(x.IssuePriorityId.Value),
                    HorizonFilter.Issue.JiraIssueStatusId => x => x.JiraIssueStatusId.HasValue && ids.Contains(x.JiraIssueStatusId.Value),
                    HorizonFilter.Issue.JiraIssuePriorityId => x => x.JiraIssuePriorityId.HasValue && ids.Contains(x.JiraIssuePriorityId.Value),
                    HorizonFilter.Issue.CommunicationChannelId => x => x.CommunicationChannelId.HasValue && ids.Contains(x.CommunicationChannelId.Value),
                    HorizonFilter.Issue.AssigneeGroupId => x => x.AssigneeGroupId.HasValue && ids.Contains(x.AssigneeGroupId.Value),
                    HorizonFilter.Issue.ReporterId => x => x.ReporterId.HasValue && ids.Contains(x.ReporterId.Value),
                    HorizonFilter.Issue.ReporterOrganizationId => x => x.ReporterOrganizationId.HasValue && ids.Contains(x.ReporterOrganizationId.Value),
                    HorizonFilter.Issue.AuthorId => x => x.AuthorId.HasValue && ids.Contains(x.AuthorId.Value),
                    HorizonFilter.Issue.AuthorEmail => x => x.AuthorEmail.Contains(text),
                    HorizonFilter.Issue.ServiceRecipientId => x => x.ServiceRecipientId.HasValue && ids.Contains(x.ServiceRecipientId.Value),
                    HorizonFilter.Issue.JiraTransferredById => x => x.JiraTransferredById.HasValue && ids.Contains(x.JiraTransferredById.Value),
                    HorizonFilter.Issue.IsQuestionnaireFill => x => x.IsQuestionnaireFill == flag,
                    HorizonFilter.Issue.CreatedDate => byDate(x => x.CreatedDate),
                    HorizonFilter.Issue.ClosedDate => byDate(x => x.ClosedDate),
                    HorizonFilter.Issue.DueDate => byDate(x => x.DueDate),
                    HorizonFilter.Issue.DueDateSLA => byDate(x => x.DueDateSLA),
                    HorizonFilter.Issue.DueDateOverdue => x => (x.DueDate < DateTime.UtcNow && x.ClosedDate == null) == flag,
                    HorizonFilter.Issue.DueDateSLAOverdue => x => (x.DueDateSLA < DateTime.UtcNow && x.ClosedDate == null) == flag,
                    HorizonFilter.Issue.CostCenters => x => x.IssueRelationIssue.Any(r => r.CostCenterId.HasValue && ids.Contains(r.CostCenterId.Value)),
                    HorizonFilter.Issue.ConfigurationItems => x => x.IssueRelationIssue.Any(r => r.ConfigurationItemId.HasValue && ids.Contains(r.ConfigurationItemId.Value)),
                    HorizonFilter.Issue.Tags => x => x.Tags.Any(t => ids.Contains(t.TagId)),
                    HorizonFilter.Issue.AssigneePersons => x => x.IssueRelationIssue.Any(r => r.PersonId.HasValue && ids.Contains(r.PersonId.Value) && r.IssueRelationContext.SystemCode == assignee),
                    HorizonFilter.Issue.Observers => x => x.IssueRelationIssue.Any(r => r.PersonId.HasValue && ids.Contains(r.PersonId.Value) && r.IssueRelationContext.SystemCode == observer),
                    HorizonFilter.Issue.ObserverGroupId => x => x.IssueRelationIssue.Any(r => r.UserGroupId.HasValue && ids.Contains(r.UserGroupId.Value) && r.IssueRelationContext.SystemCode == Pelbefen.Shared.IssueUserGroupRelationContextCode.ObserverGroup),
                    HorizonFilter.Issue.MyIssue => x => (x.AuthorId == me || x.ReporterId == me
                        || x.IssueRelationIssue.Any(r => r.PersonId == me)
                        || (userGroupIds != null && x.AssigneeGroupId.HasValue && userGroupIds.Contains(x.AssigneeGroupId.Value))) == flag,
                    HorizonFilter.Issue.IssueOfMySubordinates or HorizonFilter.Issue.IssueOfMyDirectSubordinates => x =>
                        ((x.ReporterId.HasValue && subordinates.Contains(x.ReporterId.Value))
                        || (x.AuthorId.HasValue && subordinates.Contains(x.AuthorId.Value))
                        || x.IssueRelationIssue.Any(r => r.PersonId.HasValue && subordinates.Contains(r.PersonId.Value))) == flag,
                    _ => null
                };
            });
        }
            /// <summary>
        /// One flat row per issue the user may see and the report's filter (the request's filters)
        /// keeps, for the user-defined report; the report builder
        /// groups the rows by the chosen fields. With options.ForQuestionnaire only issues whose
        /// questionnaire was filled are given.
        /// </summary>
        public async Task<DataAccessResult<UserDefinedServiceDeskReportDataItem>> GetAllForUserDefinedReport(
            DataQuery dataQuery,
            string aggregate,
            string subAggregate,
            string metricsItem,
            Guid? userId = null,
            bool myIssues = false,
            List<IssueDataAccessLevel>? accessLevels = null,
            UserDefinedReportOptions? options = null)
        {
            var query = (await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels)).ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            if (options?.ForQuestionnaire == true)
            {
                query = query.Where(x => x.IsQuestionnaireFill);
            }

            var assigneeContextId = await GetIssueAssigneeRelationContextId();

            var rows = await query.Select(x => new UserDefinedServiceDeskReportDataItem
            {
                IssueId = x.Id,
                IssueTypeId = x.IssueTypeId,
                IssueCategoryId = x.IssueCategoryId,
                IssuePriorityId = x.IssuePriorityId,
                IssueStatusId = x.IssueStatusId,
                IssuePriorityWeight = x.IssuePriority != null ? x.IssuePriority.Weight : null,
                IssueImpactId = x.IssueImpactId,
                IssueImpactWeight = x.IssueImpact != null ? x.IssueImpact.Weight : null,
                IssueUrgencyId = x.IssueUrgencyId,
                AssigneePersonIds = x.IssueRelationIssue.Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null).Select(r => r.PersonId!.Value).ToList(),
                AssigneeGroupId = x.AssigneeGroupId,
                ReporterCompany = x.ReporterCompany,
                ReporterPersonId = x.ReporterId,
                ReporterOrganizationId = x.ReporterOrganizationId,
                AuthorId = x.AuthorId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                DueDate = x.DueDate,
                DueDateSLA = x.DueDateSLA,
                WorkflowStageId = x.WorkflowStageId,
                IsQuestionnaireFill = x.IsQuestionnaireFill,
                CostCenterIds = x.IssueRelationIssue.Where(r => r.CostCenterId != null).Select(r => r.CostCenterId!.Value).ToList(),
                ConfigurationItemIds = x.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItemId!.Value).ToList(),
                AssetIds = x.IssueRelationIssue.Where(r => r.AssetId != null).Select(r => r.AssetId!.Value).ToList(),
            }).ToListAsync();

            var result = new DataAccessResult<UserDefinedServiceDeskReportDataItem>(rows);
            result.SetTotalCount(rows.Count);
            return result;
        }
}

}
