/*
 * Builds chart-style report rows from documents and reads single document attribute values.
 * GetAllGrouped loads documents through GetAllAsync, groups them in memory by one or two
 * properties read by reflection, and turns each group into a ReportData row. Each row's value
 * comes from GetValueForAggregateFunction, which hands system attributes to
 * GetSystemAttributeValue. Cost-center rows with the same labels are then merged, the rows are
 * filtered by an optional threshold, and the result is mapped to DTOs. The remaining methods query
 * the context directly for a report projection or for one document's attribute values.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using static LinqKit.Extensions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using System.Data;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        public async Task<DataAccessResult<ReportDataDto>> GetAllGrouped(DataQuery dataQuery, AggregateFunctionType aggFuntion, string categoryField, string field, string metricsItem, string condition, double? conditionValue, Guid? userId = null, bool myIssues = false)
        {
            // Cost centers are filled in below only when the query asks for them through With; a
            // null With counts as not asked.
            bool withCostCenters = dataQuery.With?.Contains(COST_CENTERS_ATTRIUBUTE_NAME) ?? false;

            var data = new List<ReportData>();
            // Grouping and aggregation run on the materialised page in memory, so only the
            // documents this query returns take part.
            var getAllResponse = await GetAllAsync(dataQuery);

            var docs = getAllResponse.Data;

            if (withCostCenters)
            {
                // Only relations that carry both a CostCenterId and a loaded CostCenter are kept,
                // so a document with no such relations gets an empty list.
                docs.ForEach(doc =>
                {
                    doc.CostCenters = doc.DocumentRelationDocument.Where(x => x.CostCenterId.HasValue && x.CostCenter != null).Select(x => x.CostCenter).ToList();
                });
            }

            AttributeDefinitionEF metricsAttribute = null;

            // For any function other than Count, metricsItem must parse as a Guid or the
            // constructor throws. A definition is found only when it also has a
            // SystemAttributeCode; otherwise metricsAttribute stays null and the custom-attribute
            // path is used.
            if (aggFuntion != AggregateFunctionType.Count)
            {
                var metricsAttributeId = new Guid(metricsItem);
                metricsAttribute = _context.AttributeDefinition.FirstOrDefault(x => x.Id == metricsAttributeId && x.SystemAttributeCode != null);
            }

            string fieldName = "";
            string itemName = "";

            // With no categoryField, no groups are built and the result is an empty list that
            // still carries the total count.
            if (!string.IsNullOrEmpty(categoryField))
            {
                Func<Document, object>[] groupingExpressions = new Func<Document, object>[]
                {
            x => GetPropValue(x, categoryField)
                };

                // A date category groups by the date part only, so two timestamps on the same day
                // share one group.
                if (categoryField.Contains("Date"))
                {
                    groupingExpressions = new Func<Document, object>[]
                        {
                    x => GetPropValue(x,categoryField) == null ? (DateTime?)null : (GetPropValue(x, categoryField) as DateTime?)?.Date
                        };
                }
                else if (categoryField.Contains(COST_CENTERS_ATTRIUBUTE_NAME))
                {
                    // A document with no cost centers gets an empty list as its key, and any other
                    // document gets the sequence of its cost-center ids.
                    groupingExpressions = new Func<Document, object>[]
                        {
                    x => (x.CostCenters.Count <= 0) ? new List<Guid>() : x.CostCenters.Select(y => y.Id)
                        };
                }

                // The trailing "Id" is dropped so the label is read from the matching object
                // property, not the raw key, e.g. "StatusId" groups by id but is labelled from
                // "Status".
                fieldName = categoryField.EndsWith("Id") ? categoryField.Substring(0, categoryField.Length - 2) : categoryField;
                // A second level is added only when field is set and differs from categoryField;
                // each first-level group then has subgroups, and itemName names the property used
                // for their labels.
                if (!string.IsNullOrEmpty(field) && categoryField != field)
                {
                    Func<Document, object> secondGroupingExpression = x => GetPropValue(x, field);

                    groupingExpressions = new Func<Document, object>[]
                    {
                    groupingExpressions[0],
                    secondGroupingExpression
                    };
                    itemName = field.EndsWith("Id") ? field.Substring(0, field.Length - 2) : field;
                }

                var grouping = docs.GroupByMany(groupingExpressions).ToList();

                foreach (var group in grouping)
                {
                    var groupingItems = group.Items.Cast<Document>();

                    // Every document in a group shares the key, so the first item is enough to
                    // read the group's label.
                    var firstItem = groupingItems.FirstOrDefault();
                    var evaluatedCategoryField = GetPropValue(firstItem, fieldName);

                    // The label stays "-" for null values and for any type none of the branches
                    // below handles.
                    string dataValueField = "-";
                    if (evaluatedCategoryField == null)
                    {
                        dataValueField = "-";
                    }
                    else if (evaluatedCategoryField is string category)
                    {
                        dataValueField = category;
                    }
                    else if (categoryField.Contains("Date"))
                    {
                        DateTime evaluatedCategoryFieldDate = (DateTime)evaluatedCategoryField;
                        dataValueField = evaluatedCategoryFieldDate.ToString("yyyy-MM-dd");
                    }
                    else if (categoryField.Contains(COST_CENTERS_ATTRIUBUTE_NAME))
                    {
                        var costCenters = ((List<CostCenter>)evaluatedCategoryField);
                        // Only the first cost center's Number labels the group, so groups with
                        // different cost-center sets can end up with the same label; the merge
                        // after the loop joins those rows.
                        dataValueField = costCenters.Count() > 0 ? costCenters.FirstOrDefault().Number : "-";
                    }
                    else if (evaluatedCategoryField is INameable)
                    {
                        dataValueField = ((INameable)evaluatedCategoryField).GetName(_context.UserLanguage);
                    }

                    if (group.Subgroups != null)
                    {
                        foreach (var subgroup in group.Subgroups)
                        {
                            var subgroupitems = subgroup.Items.Cast<Document>();

                            var firstSubItem = subgroupitems.FirstOrDefault();
                            // The subgroup label property is cast to INameable, and a null value
                            // is shown as "-".
                            var subCategoryField = (INameable)GetPropValue(firstSubItem, itemName);

                            var aggregationSubValue = GetValueForAggregateFunction(subgroupitems, aggFuntion, metricsItem, metricsAttribute);

                            // With two levels, one row is added for each subgroup, and Count is
                            // the subgroup's size.
                            data.Add(new ReportData() { CategoryField = dataValueField, Field = subCategoryField != null ? subCategoryField.GetName(_context.UserLanguage) : "-", Data = aggregationSubValue, Count = (int)subgroup.Count });
                        }
                    }
                    else
                    {
                        var aggregationValue = GetValueForAggregateFunction(groupingItems, aggFuntion, metricsItem, metricsAttribute);

                        data.Add(new ReportData() { CategoryField = dataValueField, Data = aggregationValue, Count = (int)group.Count });
                    }
                }
            }

            var aggregatedData = data;

            // The merge runs only when categoryField equals the cost-center name exactly, while
            // grouping above checks Contains. Rows match when both CategoryField and Field are
            // equal.
            if (COST_CENTERS_ATTRIUBUTE_NAME.Equals(categoryField))
            {
                aggregatedData = new List<ReportData>();

                foreach (var item in data)
                {
                    if (aggregatedData.Any(x => x.CategoryField == item.CategoryField && x.Field == item.Field))
                    {
                        // These values are read before the row is changed, so the Avg branch can
                        // weight the old mean by its old count.
                        var sumData = aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data;
                        var sumCount = aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Count;

                        switch (aggFuntion)
                        {
                            case AggregateFunctionType.Count:
                                aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data += item.Data;
                                break;
                            case AggregateFunctionType.Sum:
                                aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data += item.Data;
                                break;
                            case AggregateFunctionType.Avg:
                                // Weighted mean of the two rows, e.g. an existing mean 10 over 2
                                // documents plus a new mean 4 over 1 gives (20 + 4) / 3 = 8.
                                aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data = ((sumData * sumCount) + (item.Count * item.Data)) / (sumCount + item.Count);
                                break;
                            case AggregateFunctionType.Min:
                                aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data = Math.Min(item.Data, sumData);
                                break;
                            case AggregateFunctionType.Max:
                                aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Data = Math.Max(item.Data, sumData);
                                break;
                            default:
                                break;
                        }

                        // Counts are added after the switch for every function, so the Avg formula
                        // above still sees the count from before the merge.
                        aggregatedData.FirstOrDefault(x => x.CategoryField == item.CategoryField && x.Field == item.Field).Count += item.Count;
                    }
                    else
                    {
                        aggregatedData.Add(item);
                    }
                }
            }

            // Any other condition value leaves the rows unfiltered, and a missing threshold
            // compares against 0.
            if (condition == "GreaterThan")
            {
                aggregatedData = aggregatedData.Where(x => x.Data > (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }
            else if (condition == "LessThan")
            {
                aggregatedData = aggregatedData.Where(x => x.Data < (conditionValue.HasValue ? conditionValue.Value : 0)).ToList();
            }

            var reportDataDto = mapper.Map<List<ReportDataDto>>(aggregatedData);
            var result = new DataAccessResult<ReportDataDto>(reportDataDto);
            // The total is the document total reported by GetAllAsync, not the number of report
            // rows.
            result.SetTotalCount(getAllResponse.Paging["Total"]);
            return result;
        }

        public async Task<List<DocumentReportDataItem>> GetForReport(Pelbefen.Utilities.DataQueries.DataQuery dataQuery, List<Domain.Entities.AccessLevels.Levels.DocumentDataAccessLevel> accessLevels = null)
        {
#pragma warning disable CS8629 // Nullable value type may be null.
            // The base query applies the data query and the optional access levels, and only the
            // id, type and position number are projected.
            var result = (await CreateBaseQueryForAllGet(dataQuery, null, accessLevels)).Select(x => new DocumentReportDataItem
            {
                Id = x.Id,
                TypeId = x.DocumentTypeId,
                PositionNumber = x.PositionNumber
            }
            ).ToList();
#pragma warning restore CS8629 // Nullable value type may be null.

            return result;
        }

        private static object GetPropValue(object src, string propName)
        {
            // Reads a public property of the runtime type. A null src or an unknown property name
            // makes this throw a NullReferenceException.
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }

        public async Task<string> GetAttributeValue(Guid attributeId, Guid documentId)
        {
            // Only the first matching value row is read, and Definition is included because its
            // control and data types decide the format.
            var result = await _context.DocumentAttributeValues.Include("Definition").Where(x => x.ParentId == documentId && x.DefinitionId == attributeId).FirstOrDefaultAsync();

            if (result != null)
            {

                if (result.Definition.ControlType == Shared.AttributeControlType.DateTime)
                {
                    // DateTime, Date and Time controls format the stored DateTimeValue, giving an
                    // empty string when it is null.
                    return result.DateTimeValue?.ToString("yyyy-MM-dd HH:mm") ?? "";
                }
                else if (result.Definition.ControlType == Shared.AttributeControlType.Date)
                {
                    return result.DateTimeValue?.ToString("yyyy-MM-dd") ?? "";
                }
                else if (result.Definition.ControlType == Shared.AttributeControlType.Time)
                {
                    return result.DateTimeValue?.ToString("HH:mm") ?? "";
                }
                else if (result.Definition.DataType == Shared.AttributeDataType.DictionaryValue)
                {
                    // Returns the dictionary entry's text and not its id; the result is null when
                    // no entry matches.
                    return await _context.DictionaryValue.Where(x => x.DictionaryDefinitionId == result.Definition.DictionaryDefinitionId && x.Id == result.DictionaryValueId).Select(x => x.Value).FirstOrDefaultAsync();
                }

                // Precedence is bit, then numeric, then string value, so a row with a bit value
                // set never shows its numeric or string value.
                return result.BitValue.HasValue ? result.BitValue.Value.ToString() : (result.NumericValue.HasValue ? result.NumericValue.Value.ToString() : result.StringValue?.ToString());

            }

            // An empty string is returned when the document has no value for this attribute, which
            // differs from the null a missing dictionary entry gives.
            return string.Empty;
        }

        public async Task<List<Guid>> GetAttributeDictionaryValueIds(Guid attributeId, Guid documentId)
        {
            // Returns every dictionary id stored for the attribute on this document, for
            // attributes that hold several values. Rows without an id are skipped.
            return await _context.DocumentAttributeValues.Include("Definition").Where(x => x.ParentId == documentId && x.DefinitionId == attributeId && x.DictionaryValueId.HasValue).Select(x => x.DictionaryValueId.Value).ToListAsync();

        }

        public async Task<List<string>> GetAttributeStringValues(Guid attributeId, Guid documentId)
        {
            // Rows whose string value is null or empty are skipped, so the list may be shorter
            // than the number of stored rows.
            return await _context.DocumentAttributeValues.Include("Definition").Where(x => x.ParentId == documentId && x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue)).Select(x => x.StringValue).ToListAsync();

        }

        public async Task<List<Domain.Entities.Core.Documents.DocumentAttributeValue>> GetDocumentAttributeValues(Guid documentId)
        {
            // Loads every attribute value row of the document and maps it to the domain type.
            var attributeValues = await _context.DocumentAttributeValues.Where(x => x.ParentId == documentId).ToListAsync();

            return mapper.Map<List<Domain.Entities.Core.Documents.DocumentAttributeValue>>(attributeValues);
        }

        private double GetValueForAggregateFunction(IEnumerable<Document> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF metricsAttribute)
        {
            // A resolved system attribute is read from a document property instead of the
            // attribute value list.
            if (metricsAttribute != null)
            {
                return GetSystemAttributeValue(items, aggFuntion, metricItem, metricsAttribute);
            }

            double value = 0;
            Guid id = aggFuntion == AggregateFunctionType.Count ? Guid.Empty : new Guid(metricItem);
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    value = items.Count();
                    break;
                case AggregateFunctionType.Sum:
                    // For each document, the first attribute value whose name equals metricItem is
                    // cast to double. A document without one adds 0, which also lowers Avg.
                    value = items.Sum(x => x.AttributeValues.Where(y => y.Attribute.Name == metricItem).Select(y => (double)y.GetValue()).FirstOrDefault());
                    break;
                case AggregateFunctionType.Avg:
                    value = items.Average(x => x.AttributeValues.Where(y => y.Attribute.Name == metricItem).Select(y => (double)y.GetValue()).FirstOrDefault());
                    break;
                case AggregateFunctionType.Min:
                    value = items.Min(x => x.AttributeValues.Where(y => y.Attribute.Name == metricItem).Select(y =>
                    {
                        // For Min and Max, a non-double value counts as 0, and so does a missing
                        // one, so a group with any such document has a Min of at most 0.
                        return y.GetValue() is not double ? 0 : (double)y.GetValue();
                    }).FirstOrDefault());
                    break;
                case AggregateFunctionType.Max:
                    value = items.Max(x => x.AttributeValues.Where(y => y.Attribute.Name == metricItem).Select(y =>
                    {
                        return y.GetValue() is not double ? 0 : (double)y.GetValue();

                    }).FirstOrDefault());
                    break;
                default:
                    break;
            }

            return value;
        }

        private double GetSystemAttributeValue(IEnumerable<Document> items, AggregateFunctionType aggFuntion, string metricItem, AttributeDefinitionEF metricsAttribute)
        {
            double value = 0;
            // The property name is the attribute name with every "Document" removed, e.g.
            // "DocumentAmount" becomes "Amount".
            string attributeName = metricsAttribute.Name.Replace("Document", "");
            switch (aggFuntion)
            {
                case AggregateFunctionType.Count:
                    value = items.Count();
                    break;
                case AggregateFunctionType.Sum:
                    value = items.Sum(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Avg:
                    value = items.Average(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Min:
                    value = items.Min(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                case AggregateFunctionType.Max:
                    value = items.Max(x => Convert.ToDouble(GetPropValue(x, attributeName)));
                    break;
                default:
                    break;
            }

            return value;
        }
    }
}
