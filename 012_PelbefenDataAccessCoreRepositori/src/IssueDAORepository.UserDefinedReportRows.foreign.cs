using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
		/// <summary>
		/// Returns one page of report rows for the issues the caller may see, filling only the
		/// fields the chosen grouping, sub-grouping or metric needs and leaving the rest null.
		/// </summary>
		public async Task<DataAccessResult<UserDefinedServiceDeskReportDataItem>> GetAllAsync(DataQuery dataQuery, string metricsItem, Guid? userId, bool? myIssues, string aggregate, string subAggregate, string operation, Pelbefen.Shared.AccessLevel[] accessLevels, QuestionnaireScopeOptions options = null)
		{
			var entity = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

			if (options != null
				&& options.ForQuestionnaire)
			{
				entity = entity.Where(x => x.IsQuestionnaireFill);
			}

			// Each flag is true when the field is either the grouping or the sub-grouping; the
			// projection below reads the related data only for flags that are set.
			var issueCostCenterAggregate = aggregate == "CostCentersId" || (subAggregate != null && subAggregate == "CostCentersId");
			var issueAssigneePersonAggregate = aggregate == "AssigneePersonsId" || (subAggregate != null && subAggregate == "AssigneePersonsId");
			var configurationItemsAggregate = aggregate == "ConfigurationItemsId" || (subAggregate != null && subAggregate == "ConfigurationItemsId");
			var assetsAggregate = aggregate == "AssetsId" || (subAggregate != null && subAggregate == "AssetsId");
			var issueTypeAggregate = aggregate == "IssueTypeId" || (subAggregate != null && subAggregate == "IssueTypeId");
			var issueCategoryAggregate = aggregate == "IssueCategoryId" || (subAggregate != null && subAggregate == "IssueCategoryId");
			var issuePriorityAggregate = aggregate == "IssuePriorityId" || (subAggregate != null && subAggregate == "IssuePriorityId");
			var issueImpactAggregate = aggregate == "IssueImpactId" || (subAggregate != null && subAggregate == "IssueImpactId");
			var issueUrgencyAggregate = aggregate == "IssueUrgencyId" || (subAggregate != null && subAggregate == "IssueUrgencyId");
			var issueStatusAggregate = aggregate == "IssueStatusId" || (subAggregate != null && subAggregate == "IssueStatusId");
			var issueAssigneeGroupAggregate = aggregate == "AssigneeGroupId" || (subAggregate != null && subAggregate == "AssigneeGroupId");
			var issueDueDateAggregate = aggregate == "DueDate" || (subAggregate != null && subAggregate == "DueDate");
			var issueDueDateSLAAggregate = aggregate == "DueDateSLA" || (subAggregate != null && subAggregate == "DueDateSLA");
			var issueAuthorAggregate = aggregate == "AuthorId" || (subAggregate != null && subAggregate == "AuthorId");
			var issueReporterPersonAggregate = aggregate == "ReporterId" || (subAggregate != null && subAggregate == "ReporterId");
			var issueReporterOrganizationAggregate = aggregate == "ReporterOrganizationId" || (subAggregate != null && subAggregate == "ReporterOrganizationId");
			var issueCommunicationChannelAggregate = aggregate == "CommunicationChannelId" || (subAggregate != null && subAggregate == "CommunicationChannelId");
			var issueReporterOrganizationalStructureAggregate = aggregate == "ReporterOrganizationalStructureId" || (subAggregate != null && subAggregate == "ReporterOrganizationalStructureId");
			var issueRootCategoryAggregate = aggregate == "RootCategoryId" || (subAggregate != null && subAggregate == "RootCategoryId");
			var issueSolutionAggregate = aggregate == "IssueSolutionsId" || (subAggregate != null && subAggregate == "IssueSolutionsId");
			// A metric that parses as a Guid names an attribute definition, so it needs attribute
			// values just as an attribute grouping does.
			var issueAttributeAggregate = (metricsItem != null && Guid.TryParse(metricsItem, out var metricsGuid)) || (aggregate != null && aggregate.Contains("Attribute")) || (subAggregate != null && subAggregate.Contains("Attribute"));
			// A set, so a grouping, sub-grouping and metric on the same definition load its values
			// once.
			var definitionIds = new HashSet<Guid>();

			if (aggregate != null && aggregate.Contains("Attribute"))
			{
				// An attribute grouping has the form "Attribute{definition Guid}Id"; stripping
				// both words must leave a parsable Guid, otherwise Guid.Parse throws.
				var definitionId = Guid.Parse(aggregate.Replace("Attribute", string.Empty).Replace("Id", string.Empty));
				definitionIds.Add(definitionId);
			}
			if (subAggregate != null && subAggregate.Contains("Attribute"))
			{
				var definitionId = Guid.Parse(subAggregate.Replace("Attribute", string.Empty).Replace("Id", string.Empty));
				definitionIds.Add(definitionId);
			}
			if (metricsItem != null && Guid.TryParse(metricsItem, out var metricsId))
			{
				definitionIds.Add(metricsId);
			}

			var issueAssetsAttribute = false;
			var issueReporterOrganizationAttribute = false;
			if (issueAttributeAggregate)
			{
				var defIds = _context.AttributeDefinition.Where(x => definitionIds.Contains(x.Id));

				// Attributes defined on issue assets or on the reporter organization are enriched
				// further down, so asset ids and the reporter organization id must be loaded even
				// without those groupings.
				issueAssetsAttribute = await defIds.AnyAsync(x => x.BusinessObject == Shared.AttributableBusinessObject.HelpdeskIssueAsset);
				issueReporterOrganizationAttribute = await defIds.AnyAsync(x => x.BusinessObject == Shared.AttributableBusinessObject.HelpdeskOrganization);
			}
			// The page is applied before the projection, so the related collections below are read
			// only for issues on this page.
			var pagedEntity = entity.ApplyDataQuery(dataQuery).AsNoTracking();
			
			var data = await pagedEntity
					.Select(x => new UserDefinedServiceDeskReportDataItem
					{
						IssueId = x.Id,
						IssueTypeId = issueTypeAggregate ? x.IssueTypeId : null,
						IssueCategoryId = issueCategoryAggregate ? x.IssueCategoryId : null,
						IssuePriorityId = issuePriorityAggregate ? x.IssuePriorityId : null,
						IssueImpactId = issueImpactAggregate ? x.IssueImpactId : null,
						IssueUrgencyId = issueUrgencyAggregate ? x.IssueUrgencyId : null,
						IssueStatusId = issueStatusAggregate ? x.IssueStatusId : null,
						AssigneePersonIds = issueAssigneePersonAggregate ? x.IssueRelationIssue.Where(y=>y.PersonId.HasValue && y.IssueRelationContext.SystemCode==IssuePersonRelationContextCode.Assignee).Select(x => x.PersonId.Value).ToList() : null,
						AssigneeGroupId = issueAssigneeGroupAggregate ? x.AssigneeGroupId : null,
						CreatedDate = x.CreatedDate,
						ClosedDate = x.ClosedDate,
						DueDate = issueDueDateAggregate ? x.DueDate : null,
						DueDateSLA = issueDueDateSLAAggregate ? x.DueDateSLA : null,
						IsQuestionnaireFill = x.IsQuestionnaireFill,
						ReporterId = issueReporterPersonAggregate ? x.Reporter.Id : null,
						ReporterOrganizationId = issueReporterOrganizationAggregate || issueReporterOrganizationAttribute ? x.ReporterOrganizationId : null,
						CostCenterIds = issueCostCenterAggregate ? x.IssueRelationIssue.Where(x => x.CostCenterId.HasValue && x.CostCenter!=null).Select(x => x.CostCenterId.Value).ToList() : null,
						ConfigurationItemIds = configurationItemsAggregate ? x.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue && x.ConfigurationItem!=null).Select(x => x.ConfigurationItemId.Value).ToList() : null,
						AssetIds = assetsAggregate || issueAssetsAttribute ? x.IssueRelationIssue.Where(x => x.AssetId.HasValue && x.Asset!=null).Select(x => x.AssetId.Value).ToList() : null,
						AuthorId = issueAuthorAggregate ? x.AuthorId : null,
						CommunicationChannelId = issueCommunicationChannelAggregate ? x.CommunicationChannelId : null,
						ReporterOrganizationalStructureId = issueReporterOrganizationalStructureAggregate ? x.ReporterOrganizationalStructureId : null,
						RootCategoryId = issueRootCategoryAggregate ? x.IssueCategoryId : null,
						IssueSolutionIds = issueSolutionAggregate ? x.IssueSolution.Where(x => x.KnowledgeBasePostId != null).Select(x => x.KnowledgeBasePostId.Value).ToList() : null,
						AttributeValues = issueAttributeAggregate ? _context.IssueAttributeValue.Where(y => y.ParentId == x.Id)
																								   .Where(y => definitionIds.Contains(y.DefinitionId))
																								   .AsEnumerable()
																								   .Select(x => x.GetValue())
																								   .ToList() : null
					}).ToListAsync();


			// With no page size the query returns every matching row, so the row count is already
			// the total; with a page size a separate count over the filtered base query is needed.
			var totalCount = data.Count;

			if ((dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0)
			{
				totalCount = await entity.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
			}

			// The enrichment steps run after the count and only on the loaded page; each reads the
			// ids the projection left in the rows, so the flags that control them must match the
			// ones above.
			if (issueAttributeAggregate)
			{
				data = ApplyAttributes(data);
			}
			if (issueCostCenterAggregate)
			{
				data = ApplyCostCenters(data);
			}

			if (issueAssigneePersonAggregate)
			{
				data = ApplyAssigneePersons(data);
			}

			if (configurationItemsAggregate)
			{
				data = ApplyConfigurationItems(data);
			}

			// This keys on loaded asset ids rather than the grouping flag, because an asset
			// attribute also loads them and a page where no issue has assets needs no asset
			// lookup.
			if (data.Any(x => (x.AssetIds != null) && x.AssetIds.Count() > 0))
			{
				data = ApplyUserDefinedAssets(data);
				if (issueAssetsAttribute)
				{
					// Unlike the steps that reassign data, this and the reporter organization step
					// return nothing and work on the list passed in.
					ApplyAssists(data);
				}
			}

			if (issueSolutionAggregate)
			{
				data = ApplyIssueSolutions(data);
			}

			if (issueReporterOrganizationAttribute)
			{
				ApplyReporterOrganizations(data);
			}

			var result=new DataAccessResult<UserDefinedServiceDeskReportDataItem>(data);
			result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
			// With no page size the page size equals the total count, so the result reads as a
			// single page holding every row.
			result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
			result.SetTotalCount(totalCount);
			return result;
		}
    }
}
