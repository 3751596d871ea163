using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System.Data;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters
{
    public partial class ReportFilterBuilder
    {
        /// <summary>
        /// Narrows the query to issues whose value for the chosen report field equals the grouping
        /// value. An empty grouping or field leaves the query unchanged.
        /// </summary>
        private async Task<IQueryable<IssueEF>> AttributeBuilder(string grouping, string field, IQueryable<IssueEF> query)
        {
            if (string.IsNullOrEmpty(grouping) || string.IsNullOrEmpty(field))
                return query;

            if (field.StartsWith("Attribute"))
            {


                Guid definitionId;
                // Strips the prefix and "Id" to leave the definition's Guid text, so
                // "Attribute{guid}Id" gives "{guid}". Guid.Parse throws a FormatException if what
                // remains is not a Guid.
                field = field.Replace("Attribute", string.Empty).Replace("Id", string.Empty);
                definitionId = Guid.Parse(field);

                // Asset definitions are checked first, then organization ones. Any other
                // definition, including an unknown id, falls through to the issue's own attribute
                // values.
                var isAssetAttr = await (from x in _context.AttributeDefinition.AsNoTracking()
                                         where x.Id == definitionId
                                         select x).AnyAsync(x => x.BusinessObject == (int)EAttributableObjectType.Asset);
                var isOrgAttr = await (from x in _context.AttributeDefinition.AsNoTracking()
                                       where x.Id == definitionId
                                       select x).AnyAsync(x => x.BusinessObject == (int)EAttributableObjectType.Organization);
                // FirstOrDefaultAsync yields the default DataType when no definition matches the
                // id. The type-specific builder then receives that default.
                var attrType = await (from x in _context.AttributeDefinition.AsNoTracking()
                                     where x.Id == definitionId
                                     select x.DataType).FirstOrDefaultAsync();

                if (isAssetAttr)
                {
                    // Keeps issues linked through IssueRelation to an asset carrying this
                    // attribute. The matching on the grouping value is then applied by the
                    // type-specific builder.
                    query = query.Where(i => _context.IssueRelation.Any(ir => ir.Asset != null && ir.Issue != null && ir.Issue.Id == i.Id
                               && ir.Asset.AttributeValues.Any(av => av.DefinitionId == definitionId)));
                    query = AttributeBuilderByType(query, attrType, grouping);
                }
                else if (isOrgAttr)
                {
                    // Filters on the reporter's organization, so issues are matched by an
                    // attribute of that organization rather than of the issue.
                    query = query.Where(i => i.ReporterOrganization.AttributeValues.Any(y => y.DefinitionId == definitionId));
                    query = AttributeBuilderByTypeForOrg(query, attrType, grouping);
                }
                else
                {
                    query = query.Where(i => i.AttributeValues.Any(y => y.DefinitionId == definitionId));
                    query = AttributeBuilderByTypeForIssue(query, attrType, grouping);
                }


            }
            else
            {
                // The aggregate is parsed for every non-attribute field, including the ones that
                // ignore it. int.Parse throws if DateAggregate is null or not numeric.
                var agg = (Aggregate)int.Parse(dataParams.DateAggregate);
                switch (field)
                {
                    // For the date fields, grouping holds a value at the chosen aggregate level,
                    // such as a month or year, and is matched by the helper.
                    case "CreatedDate":
                        return ReportFilterBuilderHelper.QueryCreatedDateToAggregate(query, agg, grouping);
                    case "DueDate":
                        return ReportFilterBuilderHelper.QueryDueDateToAggregate(query, agg, grouping);
                    case "DueDateSLA":
                        return ReportFilterBuilderHelper.QueryDueDateSLAToAggregate(query, agg, grouping);
                    case "ClosedDate":
                        return ReportFilterBuilderHelper.QueryClosedDateToAggregate(query, agg, grouping);
                    case "IssuePriorityId":
                        // Guid.Parse sits inside the expression, so a grouping that is not a Guid
                        // fails when the query is translated or run, not at this line.
                        return query.Where(x => x.IssuePriorityId == Guid.Parse(grouping));
                    case "IssueCategoryId":
                        return query.Where(x => x.IssueCategoryId == Guid.Parse(grouping));
                    case "IssueImpactId":
                        return query.Where(x => x.IssueImpactId == Guid.Parse(grouping));
                    case "IssueUrgencyId":
                        return query.Where(x => x.IssueUrgencyId == Guid.Parse(grouping));
                    case "IssueStatusId":
                        return query.Where(x => x.IssueStatusId == Guid.Parse(grouping));
                    case "CostCentersId":
                        // Relation-based fields match issues with at least one relation row
                        // carrying the given id, so one issue can appear under several groupings.
                        return query.Where(i => i.IssueRelationIssue.Any(y => y.CostCenterId == Guid.Parse(grouping)));
                    case "ConfigurationItemsId":
                        return query.Where(i => i.IssueRelationIssue.Any(y => y.ConfigurationItemId == Guid.Parse(grouping)));
                    case "AssetsId":
                         return query.Where(i => i.IssueRelationIssue.Any(y => y.AssetId == Guid.Parse(grouping)));
                    case "AssigneePersonsId":
                        return query.Where(IssueExpressionHelper.AssigneePerson(Guid.Parse(grouping)));
                    case "AuthorId":
                        return query.Where(x => x.AuthorId == Guid.Parse(grouping));
                    case "ReporterId":
                        return query.Where(x => x.ReporterId == Guid.Parse(grouping));
                    case "ReporterOrganizationId":
                        return query.Where(x => x.ReporterOrganizationId == Guid.Parse(grouping));
                    case "CommunicationChannelId":
                        return query.Where(x => x.CommunicationChannelId == Guid.Parse(grouping));
                    case "ReporterOrganizationalStructureId":
                        return query.Where(x => x.ReporterOrganizationalStructureId == Guid.Parse(grouping));
                    case "IssueSolutionsId":
                        return query.Where(x => x.IssueSolution.Any(y => y.KnowledgeBasePostId == Guid.Parse(grouping)));

                    // Unknown field names leave the query unfiltered.
                    default:
                        return query;
                }
            }

            return query;
        }
    }
}
