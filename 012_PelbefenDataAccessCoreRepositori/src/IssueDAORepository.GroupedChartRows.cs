/*
 * Turns the issues behind a report query into chart rows, each with a category label, an optional
 * series label, an aggregated value and an issue count. GetAllGrouped loads the issues through
 * GetAllAsync. It can fill in cost centers, assignee persons, configuration items and assets, then
 * split the issues by them. It then groups the issues on one or two fields with GroupByMany. Date
 * fields are bucketed into day, week, month, quarter or year labels, while other values are
 * resolved through GetPropValue with the loaded dictionary definitions and the user's language.
 * The rows are then filtered by the query's condition, sorted and mapped to DTOs.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System;
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.CustomTypeProviders;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System.Runtime.InteropServices.JavaScript;
using System.Linq.Dynamic.Core.Exceptions;
using Microsoft.Data.SqlClient;
using System.Collections;
using System.Text.Json;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System.Globalization;
using System.Runtime.CompilerServices;
using Z.Expressions;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Microsoft.EntityFrameworkCore.Query.Internal;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Builds chart rows for a GetIssueReportDataListQuery. userId, myIssues and accessLevels
        /// are only passed on to GetAllAsync, which decides which issues are seen. When
        /// ChartCategoryField is empty, no grouping happens and the result holds no rows, but it
        /// still carries the total count from the loaded issues.
        /// </summary>
        public async Task<DataAccessResult<ReportDataDto>> GetAllGrouped(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel> accessLevels = null)
        {
            // Every later step reads the chart settings from this cast: category field, series
            // field, date bucket, metric and condition. Callers must therefore pass this query
            // type.
            var _params = dataQuery as GetIssueReportDataListQuery;
            // Each flag is true only when the query's With list names the attribute; a null With
            // list turns every flag off.
            bool withCostCenters = dataQuery.With?.Contains(COST_CENTERS_ATTRIUBUTE_NAME) ?? false;
            bool withAssigneePersons = dataQuery.With?.Contains(ASSIGNEE_PERSON_ATTRIUBUTE_NAME) ?? false;
            bool withConfigurationItems = dataQuery.With?.Contains(CONFIGURATION_ITEMS_ATTRIUBUTE_NAME) ?? false;
            bool withAssets = dataQuery.With?.Contains(ASSETS_ATTRIUBUTE_NAME) ?? false;

            List<ReportData> reportDatas = [];

            // The issues are fetched with the same query, so its filters and the given access
            // levels decide which issues are charted.
            var data = await GetAllAsync(dataQuery, userId: userId, myIssues: myIssues, accessLevels);
            // All dictionary definitions with their values are loaded once and handed to every
            // GetPropValue call below.
            var dictionaries = await _context.DictionaryDefinition.Include(x => x.Values).ToListAsync();

            var resultData = data.Data;

            // The four relation blocks run in a fixed order, and each split takes the list
            // produced by the one before, so enabling several flags compounds the splits.
            if (withCostCenters)
            {
                // A relation is collected only when both its foreign key and its loaded navigation
                // are set, so relations whose target wasn't loaded are skipped.
                resultData.ForEach(
                issue => issue.CostCenters = issue.IssueRelationIssue.Where(x => x.CostCenterId is not null && x.CostCenter is not null).Select(x => x.CostCenter).ToList()
            );
                // The list returned by the split replaces resultData; everything after this groups
                // the returned issues, not the ones GetAllAsync gave.
                resultData = SplitIssuesByCostCenters(resultData);
            }
            if (withAssigneePersons)
            {
                // Unlike the other relations, a person is kept only when the relation context's
                // system code marks an assignee; a relation with a null context is left out.
                resultData.ForEach(
                    issue => issue.AssigneePersons = issue.IssueRelationIssue.Where(x => x.PersonId is not null && x.Person is not null && x.IssueRelationContext?.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.Person).ToList()
                );
                resultData = SplitIssuesByAssigneePersons(resultData);
            }
            if (withConfigurationItems)
            {
                resultData.ForEach(
                issue => issue.ConfigurationItems = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId is not null && x.ConfigurationItem is not null).Select(x => x.ConfigurationItem).ToList()
            );
                resultData = SplitIssuesByConfigurationItems(resultData);
            }
            if (withAssets)
            {
                resultData.ForEach(
                    issue => issue.Assets = issue.IssueRelationIssue.Where(x => x.AssetId is not null && x.Asset is not null).Select(x => x.Asset).ToList()
                );
                resultData = SplitIssuesByAssets(resultData);
            }

            // Both stay empty unless a category field is given, and subHeaderField stays empty
            // unless a distinct series field is also given.
            string headerField = "";
            string subHeaderField = "";

            if (!string.IsNullOrEmpty(_params.ChartCategoryField))
            {
                // By default an issue is grouped on the raw value GetPropValue returns for the
                // category field, resolved in the user's language.
                Func<Issue, object> function = x => GetPropValue(x, _params.ChartCategoryField, dictionaries, _context.UserLanguage);

                // Any field whose name contains "Date" is grouped on a string bucket label
                // instead, so issues on different days can share one group; a missing date falls
                // into the "-" bucket.
                if (_params.ChartCategoryField.Contains("Date"))
                {
                    function = x =>
                    {
                        var dateValue = (DateTime?)GetPropValue(x, _params.ChartCategoryField, dictionaries, _context.UserLanguage);
                        // Only DateAggregate picks the bucket; a value not listed here falls back
                        // to the day format.
                        switch (_params.DateAggregate)
                        {
                            case Aggregate.Day:
                                return dateValue == null ? "-" : dateValue.Value.Date.ToString("yyyy.MM.dd");
                            case Aggregate.Week:
                                var myCI = CultureInfo.CurrentCulture;
                                // Weeks start on Monday and week 1 is the first full week. Early
                                // January days before it belong to the last week of the previous
                                // year and are labelled with that year.
                                if (dateValue == null) return "-";
                                var weekNo = myCI.Calendar.GetWeekOfYear(dateValue.Value.Date, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
                                // For example, a January 2021 date with weekNo 53 gets the label
                                // "2020 W53". The week number is zero-padded to two digits, so
                                // labels within a year sort in week order.
                                return (dateValue.Value.Month == 1 && weekNo >= 52 ? dateValue.Value.Year - 1 : dateValue.Value.Year).ToString() + " W" + weekNo.ToString("00");
                            case Aggregate.Month:
                                return dateValue == null ? "-" : dateValue.Value.Date.ToString("yyyy.MM");
                            case Aggregate.Quarter:
                                // The quarter is (month + 2) / 3 with integer division: a May date
                                // gives 7 / 3 = 2, so Q2, and a December date gives 14 / 3 = 4.
                                return dateValue == null ? "-" : dateValue.Value.Date.Year.ToString() + " Q" + (((dateValue.Value.Date.Month + 2) / 3).ToString());
                            case Aggregate.Year:
                                return dateValue == null ? "-" : dateValue.Value.Date.Year.ToString();
                            default:
                                return dateValue == null ? "-" : dateValue.Value.Date.ToString("yyyy.MM.dd");
                        }
                    };
                }

                Func<Issue, object>[] grouping;

                // A trailing "Id" is cut so that the header reads the related object rather than
                // its key: "StatusId" becomes "Status".
                headerField = _params.ChartCategoryField.EndsWith("Id") ? _params.ChartCategoryField.Substring(0, _params.ChartCategoryField.Length - 2) : _params.ChartCategoryField;

                // A series level is added only when ChartField is set and differs from the
                // category field; otherwise each category gets a single row.
                if (!string.IsNullOrEmpty(_params.ChartField) && _params.ChartCategoryField != _params.ChartField)
                {
                    Func<Issue, object> subfunction = x => GetPropValue(x, _params.ChartField, dictionaries, _context.UserLanguage);
                    if (_params.ChartField.Contains("Date"))
                    {
                        subfunction = x =>
                        {
                            var subDate = (DateTime?)GetPropValue(x, _params.ChartField, dictionaries, _context.UserLanguage);
                            // Here the null check comes before the switch, so a missing date
                            // yields "-" whatever the DateAggregate, matching the category
                            // function.
                            if (subDate == null) return "-";
                            switch (_params.DateAggregate)
                            {
                                case Aggregate.Day:
                                    return subDate.Value.Date.ToString("yyyy.MM.dd");
                                case Aggregate.Week:
                                    var subWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(subDate.Value.Date, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
                                    return (subDate.Value.Month == 1 && subWeek >= 52 ? subDate.Value.Year - 1 : subDate.Value.Year).ToString() + " W" + subWeek.ToString("00");
                                case Aggregate.Month:
                                    return subDate.Value.Date.ToString("yyyy.MM");
                                case Aggregate.Quarter:
                                    return subDate.Value.Date.Year.ToString() + " Q" + (((subDate.Value.Date.Month + 2) / 3).ToString());
                                case Aggregate.Year:
                                    return subDate.Value.Date.Year.ToString();
                                default:
                                    return subDate.Value.Date.ToString("yyyy.MM.dd");
                            }
                        };
                    }
                    // Order matters: GroupByMany groups on the first function and nests groups for
                    // the second inside each of those groups.
                    grouping = [function, subfunction];
                    subHeaderField = _params.ChartField.EndsWith("Id") ? _params.ChartField.Substring(0, _params.ChartField.Length - 2) : _params.ChartField;
                }
                else
                    grouping = [function];

                // The loop below uses each GroupResult's key, its issues, their count and, for
                // two-level grouping, its subgroups.
                List<GroupResult> g = resultData.GroupByMany(grouping).ToList();

                foreach (var item in g)
                {
                    // id is filled only when the group key's text parses as a Guid; otherwise
                    // TryParse leaves the empty Guid. A null key becomes "" through the
                    // concatenation.
                    var id = new Guid();
                    int? type = null;
                    Guid.TryParse(item.Key + "", out id);

                    IEnumerable<Issue> subItems = item.Items.Cast<Issue>();

                    // All issues in a group share the grouping value, so the group's first issue
                    // stands for it. For a date category, this re-reads the raw date, and the
                    // switch below formats it with the same bucket rules, so the header matches
                    // the key.
                    object val = GetPropValue(subItems.FirstOrDefault(), headerField, dictionaries, _context.UserLanguage);
                    string header = "-";

                    // Fields whose header name contains "Attribute" skip this null shortcut, so
                    // they can use the group key as the header instead.
                    if (val == null && !headerField.Contains("Attribute"))
                    {
                        header = "-";
                    }
                    else if (val is string)
                    {
                        header = (string)val;
                    }
                    else if (headerField.Contains("Attribute") && item.Key is string)
                    {
                        // For attribute fields, the grouping key itself is used as the header when
                        // it is a string.
                        header = (string)item.Key;
                    }
                    else
                    {
                        // Reached when val is not a string and is not handled by the null or
                        // attribute branches; a date category is formatted with the same rules as
                        // the grouping function.
                        if (_params.ChartCategoryField.Contains("Date"))
                        {
                            switch (_params.DateAggregate)
                            {
                                case Aggregate.Day:
                                    header = ((DateTime?)val)?.ToString("yyyy.MM.dd");
                                    break;
                                case Aggregate.Week:
                                    var myCI = CultureInfo.CurrentCulture;
                                    var headerWeek = myCI.Calendar.GetWeekOfYear(((DateTime?)val).Value, CalendarWeekRule.FirstFullWeek, DayOfWeek.Monday);
                                    header = (((DateTime?)val).Value.Month == 1 && headerWeek >= 52 ? ((DateTime?)val).Value.Year - 1 : ((DateTime?)val).Value.Year).ToString() + " W" + headerWeek.ToString("00");
                                    break;
                                case Aggregate.Month:
                                    header = ((DateTime?)val)?.ToString("yyyy.MM");
                                    break;
                                case Aggregate.Quarter:
                                    header = ((DateTime?)val)?.ToString("yyyy") + " Q" + (((((DateTime?)val).Value.Date.Month + 2) / 3).ToString());
                                    break;
                                case Aggregate.Year:
                                    header = ((DateTime?)val)?.ToString("yyyy");
                                    break;
                                default:
                                    header = ((DateTime?)val)?.ToString("yyyy.MM.dd");
                                    break;
                            }
                        }
                        else if (_params.ChartCategoryField.Contains(COST_CENTERS_ATTRIUBUTE_NAME))
                        {
                            // For relation fields, val is the issue's list. The header is the
                            // first entry's Number for cost centers or Name for the others, and an
                            // empty list gives "-".
                            header = ((List<CostCenter>)val).Count() > 0 ? ((List<CostCenter>)val).FirstOrDefault().Number : "-";
                        }
                        else if (_params.ChartCategoryField.Contains(ASSIGNEE_PERSON_ATTRIUBUTE_NAME))
                        {
                            header = ((List<Person>)val).Count() > 0 ? ((List<Person>)val).FirstOrDefault().Name : "-";
                        }
                        else if (_params.ChartCategoryField.Contains(CONFIGURATION_ITEMS_ATTRIUBUTE_NAME))
                        {
                            header = ((List<ConfigurationItem>)val).Count() > 0 ? ((List<ConfigurationItem>)val).FirstOrDefault().Name : "-";
                        }
                        else if (_params.ChartCategoryField.Contains(ASSETS_ATTRIUBUTE_NAME))
                        {
                            // type marks asset groups through GroupingObjectType; every other
                            // category leaves it null.
                            type = 1;
                            header = ((List<Asset>)val).Count() > 0 ? ((List<Asset>)val).FirstOrDefault().Name : "-";
                        }
                        else
                        {
                            // Any other object gets a header only if it implements INameable,
                            // named in the user's language; otherwise the header stays "-".
                            if (val is INameable)
                            {
                                header = ((INameable)val).GetName(_context.UserLanguage);
                            }
                        }
                    }

                    // Subgroups is set when grouping had a second function; then one row is
                    // emitted per subgroup instead of one per group.
                    if (item.Subgroups != null)
                    {
                        foreach (var subitem in item.Subgroups)
                        {
                            IEnumerable<Issue> subSubItems = subitem.Items.Cast<Issue>();

                            // The sub-header is read from the subgroup's first issue, in the same
                            // way as the header.
                            object subval = GetPropValue(subSubItems.FirstOrDefault(), subHeaderField, dictionaries, _context.UserLanguage);
                            string subheader = "-";

                            // Sub-headers follow the same rules as headers. A date series field
                            // is bucketed by the grouping, so its bucket key is the sub-header.
                            if (subval == null && !subHeaderField.Contains("Attribute"))
                            {
                                subheader = "-";
                            }
                            else if (subval is string)
                            {
                                subheader = (string)subval;
                            }
                            else if (_params.ChartField.Contains("Date") && subitem.Key is string)
                            {
                                subheader = (string)subitem.Key;
                            }
                            else if (subHeaderField.Contains("Attribute") && subitem.Key is string)
                            {
                                subheader = (string)subitem.Key;
                            }
                            else if (subval is INameable)
                            {
                                subheader = ((INameable)subval).GetName(_context.UserLanguage);
                            }
                            else if (subHeaderField == CONFIGURATION_ITEMS_ATTRIUBUTE_NAME)
                            {
                                // The list fields here are matched by exact name, while the header
                                // branches test with Contains.
                                subheader = ((List<ConfigurationItem>)subval).Count() > 0 ? ((List<ConfigurationItem>)subval).FirstOrDefault().Name : "-";
                            }
                            else if (subHeaderField == ASSETS_ATTRIUBUTE_NAME)
                            {
                                subheader = ((List<Asset>)subval).Count() > 0 ? ((List<Asset>)subval).FirstOrDefault().Name : "-";
                            }

                            // Data comes from GetValueForAggregateFunction over the subgroup's
                            // issues, using the query's Type and MetricsItem; Count is the number
                            // of issues in the subgroup.
                            double value = GetValueForAggregateFunction(subSubItems, _params.Type, _params.MetricsItem);
                            reportDatas.Add(new ReportData
                            {
                                CategoryField = header,
                                Field = subheader,
                                Data = value,
                                Count = subitem.Count,
                            });
                        }
                    }
                    else
                    {
                        // Single-level rows also carry the parsed group id and type, tying a row
                        // to the object it groups on; two-level rows leave these unset.
                        double value = GetValueForAggregateFunction(subItems, _params.Type, _params.MetricsItem);
                        reportDatas.Add(new ReportData
                        {
                            CategoryField = header,
                            Data = value,
                            Count = item.Count,
                            GroupingObjectId = id.ToString(),
                            GroupingObjectType = type,
                        });
                    }
                }
            }

            // Condition values other than "GreaterThan" and "LessThan" keep every row.
            var result = reportDatas;
            if (_params.Condition == "GreaterThan")
            {
                // Comparisons are strict, and a missing ConditionValue counts as 0: with
                // "GreaterThan" and no value, rows whose Data is 0 are dropped.
                result = result.Where(x => x.Data > (_params.ConditionValue ?? 0)).ToList();
            }
            if (_params.Condition == "LessThan")
            {
                result = result.Where(x => x.Data < (_params.ConditionValue ?? 0)).ToList();
            }

            // Rows sort by series label, then by category label; single-level rows all have a null
            // Field, so they are ordered by category alone.
            var t = result.OrderBy(x => x.Field).ThenBy(x => x.CategoryField);

            var dataResult = new DataAccessResult<ReportDataDto>(mapper.Map<List<ReportDataDto>>(t));
            // The total comes from the paging of the GetAllAsync result, not from the number of
            // chart rows returned.
            dataResult.SetTotalCount(data.Paging["Total"]);

            return dataResult;
        }
    }
}
