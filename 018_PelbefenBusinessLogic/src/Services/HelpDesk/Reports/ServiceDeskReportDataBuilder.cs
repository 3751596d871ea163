/*
 * Builds the data behind service desk issue reports and work log reports. Each public method asks
 * a repository on the shared DAOContext for flat rows and groups them in memory by an aggregate
 * and an optional sub-aggregate. It then turns group keys into display labels and counts, sums,
 * averages or takes percentages per group. Grouping uses GroupByMany from System.Linq.Dynamic.Core
 * or GroupWithSubgroups with GroupExpr selectors, and the private GetReportData, Join and Build
 * helpers shape those groups into DTO rows. Several reports compute two groupings, such as new and
 * closed or response and resolution, and merge them by matching label or id text. The constructor
 * used decides whether the mapper, localizer and conditional service exist for the methods that
 * read them.
 */
using System.Linq.Dynamic.Core;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.ReportDatas;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Common;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Reports
{
    /// <summary>
    /// Report builder over issues. Every method reads through the inherited context and uses the
    /// inherited userService for the calling user's id and agent status. The negation of
    /// UserIsAgent() is passed to the repositories together with that id.
    /// </summary>
    public class ServiceDeskReportDataBuilder : ReportDataBuilder<Domain.Entities.HelpDdesk.Issue>
    {
        /// <summary>
        /// Read only by GetIssueQuestionnaireValue to load issue access levels; only the
        /// constructor that takes a conditional service sets it.
        /// </summary>
        private readonly UserConditionalGroupService _conditionalService;
        /// <summary>
        /// Maps the ReportData entities built by the user-defined GetReportData to ReportDataDto;
        /// only the constructors that take an IMapper set it.
        /// </summary>
        private readonly IMapper mapper;


        /// <summary>
        /// Gives the title of the Group column in BuildInTimeDynamic; when it is null that title
        /// falls back to the literal "Group".
        /// </summary>
        private readonly Microsoft.Extensions.Localization.IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> stringLocalizer;

        /// <summary>
        /// Supplies only the base context and calling user; the mapper, localizer and conditional
        /// service stay null, so methods that read them need one of the other constructors.
        /// </summary>
        public ServiceDeskReportDataBuilder(DAOContext context, ICallingUserService userService) : base(context, userService) { }
        /// <summary>
        /// Sets the conditional service and the mapper, which GetIssueQuestionnaireValue and the
        /// user-defined GetReportData both need; the localizer stays null, so BuildInTimeDynamic
        /// uses its fallback title.
        /// </summary>
        public ServiceDeskReportDataBuilder(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService, IMapper mapper) : base(context, userService)
        {
            _conditionalService = conditionalService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Chains to the two-argument constructor and adds only the localizer; the mapper and the
        /// conditional service stay null.
        /// </summary>
        public ServiceDeskReportDataBuilder(DAOContext context, ICallingUserService userService, IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> stringLocalizer) : this(context, userService)
        {
            this.stringLocalizer = stringLocalizer;

        }

        /// <summary>
        /// Chains to the two-argument constructor, then sets the localizer and the mapper; the
        /// conditional service stays null.
        /// </summary>
        public ServiceDeskReportDataBuilder(DAOContext context, ICallingUserService userService, IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> stringLocalizer, IMapper mapper)
            : this(context, userService)
        {
            this.stringLocalizer = stringLocalizer;
            this.mapper = mapper;
        }
        #region Other (User-defined report)
        /// <summary>
        /// Builds a user-defined chart. Rows from GetAllForUserDefinedReport are grouped by
        /// ChartCategoryField and, when it is set and different, by ChartField. Each leaf group
        /// becomes one ReportData with labels and a metric from CalculateAggregateValueByMetric.
        /// dataQuery must be a GetReportDataListQuery: the as-cast yields null otherwise, and
        /// reading MetricsItem then throws. Rows are then filtered by Condition, sorted, mapped
        /// with the mapper, and given the repository's paging total. An empty ChartCategoryField
        /// produces no rows, but the total is still set.
        /// </summary>
        public async Task<DataAccessResult<ReportDataDto>> GetReportData(DataQuery dataQuery, string aggregate, string subAggregate, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel> accessLevels = null, IssueDAORepository.UserDefinedReportOptions options = null)
        {
            var _params = dataQuery as GetReportDataListQuery;

            DataAccessResult<IssueDAORepository.UserDefinedServiceDeskReportDataItem> dar = await context.IssueRepository.GetAllForUserDefinedReport(dataQuery, aggregate, subAggregate, _params.MetricsItem, userId, myIssues, accessLevels, options);
            List<IssueDAORepository.UserDefinedServiceDeskReportDataItem> items = dar.Data;
            List<Pelbefen.Domain.Entities.ReportDatas.ReportData> result = new List<Pelbefen.Domain.Entities.ReportDatas.ReportData>();

            // Both names stay empty unless the matching chart field is set; fieldName is read only
            // for subgroups, and those exist only when ChartField added a second grouping level.
            String categoryFieldName = "";
            String fieldName = "";
            if (!string.IsNullOrEmpty(_params.ChartCategoryField))
            {
                // The default key is the raw value of the category field read by
                // GetUserDefinedPropertyValue. For an attribute field ending in Id, that is the
                // first stored attribute value itself, not its display text.
                Func<IssueDAORepository.UserDefinedServiceDeskReportDataItem, object> groupSelector = x => GetUserDefinedPropertyValue(x, _params.ChartCategoryField);
                // Fields whose name contains "Date" are keyed by period text instead, so all
                // issues in one period share a group, and a null date goes to the "-" group. With
                // Quarter, month 8 gives (8+2)/3 = 3 and the key ends in " Q3", and month 12 gives
                // 14/3 = 4. Week uses the ISO week and ISO year with the week zero-padded, so week
                // 5 reads "W05", and a late-December day in ISO week 1 carries the next year.
                if (_params.ChartCategoryField.Contains("Date"))
                {
                    groupSelector = x =>
                        {
                            var date = (System.DateTime?)GetUserDefinedPropertyValue(x, _params.ChartCategoryField);
                            switch (_params.DateAggregate)
                            {
                                case Aggregate.Day:
                                    return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM.dd");
                                case Aggregate.Week:
                                    if (!date.HasValue)
                                        return "-";
                                    int week = System.Globalization.ISOWeek.GetWeekOfYear(date.Value);
                                    int year = System.Globalization.ISOWeek.GetYear(date.Value);
                                    return $"{year} W{week:00}";
                                case Aggregate.Month:
                                    return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM");
                                case Aggregate.Quarter:
                                    return !date.HasValue ? "-" : date.Value.Date.Year.ToString() + " Q" + ((date.Value.Date.Month + 2) / 3).ToString();
                                case Aggregate.Year:
                                    return !date.HasValue ? "-" : date.Value.Date.Year.ToString();
                                default:
                                    return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM.dd");
                            }
                        };
                }
                Func<IssueDAORepository.UserDefinedServiceDeskReportDataItem, object>[] selectors = new Func<IssueDAORepository.UserDefinedServiceDeskReportDataItem, object>[] { groupSelector };
                // Label lookups use the name without its trailing "Id" for attribute fields, so
                // GetUserDefinedPropertyValue returns the value's text rather than the raw stored
                // value. For example, "Attribute" + guid + "Id" becomes "Attribute" + guid.
                // Grouping itself still uses the full field name.
                categoryFieldName =
                    _params.ChartCategoryField.EndsWith("Id") && _params.ChartCategoryField.StartsWith("Attribute")
                    ? _params.ChartCategoryField.Substring(0, _params.ChartCategoryField.Length - 2)
                    : _params.ChartCategoryField;

                //Вторая группа
                if (!string.IsNullOrEmpty(_params.ChartField) && _params.ChartCategoryField != _params.ChartField)
                {
                    // The series key is read the same way as the category key. It is added only
                    // when it differs from the category field, so picking the same field twice
                    // gives a single grouping level.
                    Func<IssueDAORepository.UserDefinedServiceDeskReportDataItem, object> groupSelector2 = x => GetUserDefinedPropertyValue(x, _params.ChartField);
                    // A date series is grouped by the same period string as a date category, not by
                    // the raw DateTime.
                    if (_params.ChartField.Contains("Date"))
                    {
                        groupSelector2 = x =>
                        {
                            var date = (System.DateTime?)GetUserDefinedPropertyValue(x, _params.ChartField);
                            if (!date.HasValue)
                                return "-";
                            switch (_params.DateAggregate)
                            {
                                case Aggregate.Week:
                                    return $"{System.Globalization.ISOWeek.GetYear(date.Value)} W{System.Globalization.ISOWeek.GetWeekOfYear(date.Value):00}";
                                case Aggregate.Month:
                                    return date.Value.Date.ToString("yyyy.MM");
                                case Aggregate.Quarter:
                                    return date.Value.Date.Year.ToString() + " Q" + ((date.Value.Date.Month + 2) / 3).ToString();
                                case Aggregate.Year:
                                    return date.Value.Date.Year.ToString();
                                default:
                                    return date.Value.Date.ToString("yyyy.MM.dd");
                            }
                        };
                    }
                    // With two selectors GroupByMany nests, and each top group carries Subgroups
                    // keyed by the series value; that decides which of the two row shapes below is
                    // emitted.
                    selectors = new Func<IssueDAORepository.UserDefinedServiceDeskReportDataItem, object>[] { groupSelector, groupSelector2 };
                    // Same Id stripping as for the category name, so series labels of Id
                    // attributes resolve to text as well.
                    fieldName = (_params.ChartField.EndsWith("Id") && _params.ChartField.StartsWith("Attribute"))
                            ? _params.ChartField.Substring(0, _params.ChartField.Length - 2)
                            : _params.ChartField;

                }

                // Each GroupResult holds the items sharing the first key. Subgroups is non-null
                // only when a second selector was given.
                List<System.Linq.Dynamic.Core.GroupResult> allGroups = items.GroupByMany(selectors).ToList();

                foreach (var item in allGroups)
                {
                    // GroupingObjectId is the group key as text: the raw value for plain fields,
                    // the period text for dates, and an empty string for a null key.
                    string groupingObjectId = item.Key == null ? string.Empty : item.Key.ToString();
                    // Stays null except in the asset and issue solution branches below, and only
                    // rows without a series pass it on.
                    int? groupingObjectType = null;
                    //Получение ключей
                    IEnumerable<IssueDAORepository.UserDefinedServiceDeskReportDataItem> its = item.Items.Cast<IssueDAORepository.UserDefinedServiceDeskReportDataItem>();

                    //Поулчение значения первого ключа
                    object itPrperty = GetUserDefinedPropertyValue(its.FirstOrDefault(), FixUserDefinedReportFieldName(categoryFieldName));
                    // The label falls through several cases in order, starting from "-". A Guid is
                    // first translated by field name through AggregateTranslate. That text
                    // survives because later branches only overwrite it for strings, attribute
                    // keys, dates, the list fields and INameable values. A null value on a
                    // non-attribute field keeps "-".
                    string categoryFieldKey = "-";
                    if (itPrperty is Guid)
                    {
                        var gt = (Guid)itPrperty;
                        categoryFieldKey = await AggregateTranslate(gt, categoryFieldName);
                    }
                    if (itPrperty == null && !categoryFieldName.Contains("Attribute"))
                    {
                        categoryFieldKey = "-";
                    }
                    else
                    {
                        if (itPrperty is string)
                        {
                            categoryFieldKey = itPrperty as string;
                        }
                        else
                        {
                            // Reached when the label value is neither null on a plain field nor
                            // text. For attribute fields the group key is used directly whenever
                            // it is a string.
                            if (categoryFieldName.Contains("Attribute") && item.Key is string)
                            {
                                categoryFieldKey = item.Key as string;
                            }
                            else
                            {
                                // A date field lands here with a DateTime from the group's first
                                // item. The label is rebuilt from it with the same period formats
                                // the grouping key used, so label and key text agree.
                                if (_params.ChartCategoryField.Contains("Date"))
                                {
                                    var date = (System.DateTime)itPrperty;
                                    switch (_params.DateAggregate)
                                    {
                                        case Aggregate.Day:
                                            categoryFieldKey = ((System.DateTime?)itPrperty)?.ToString("yyyy.MM.dd");
                                            break;
                                        case Aggregate.Week:
                                            int week = System.Globalization.ISOWeek.GetWeekOfYear((System.DateTime)date);
                                            int year = System.Globalization.ISOWeek.GetYear((System.DateTime)date);
                                            categoryFieldKey = $"{year} W{week:00}";
                                            break;
                                        case Aggregate.Month:
                                            categoryFieldKey = ((System.DateTime?)itPrperty)?.ToString("yyyy.MM");
                                            break;
                                        case Aggregate.Quarter:
                                            categoryFieldKey = ((System.DateTime?)itPrperty)?.ToString("yyyy") + " Q" + ((((System.DateTime?)itPrperty)?.Date.Month + 2) / 3).ToString();
                                            break;
                                        case Aggregate.Year:
                                            categoryFieldKey = ((System.DateTime?)itPrperty)?.ToString("yyyy");
                                            break;
                                        default:
                                            categoryFieldKey = ((System.DateTime?)itPrperty)?.ToString("yyyy.MM.dd");
                                            break;
                                    }
                                }
                                else
                                {
                                    // Multi-valued fields are read under their list property names
                                    // through FixUserDefinedReportFieldName. Each is labelled by
                                    // the first id in its list only, and an empty list gives "-".
                                    // For example, cost centers [A, B] are labelled with A's
                                    // number alone.
                                    if (_params.ChartCategoryField.Contains("CostCentersId"))
                                    {
                                        Guid gt = ((List<Guid>)itPrperty).Count() > 0 ? ((List<Guid>)itPrperty).FirstOrDefault() : Guid.Empty;
                                        categoryFieldKey = gt == Guid.Empty ? "-" : await GetCostCenterNumber(gt);
                                    }
                                    else
                                    if (_params.ChartCategoryField.Contains("AssigneePersonsId"))
                                    {
                                        Guid gt = ((List<Guid>)itPrperty).Count() > 0 ? ((List<Guid>)itPrperty).FirstOrDefault() : Guid.Empty;
                                        categoryFieldKey = gt == Guid.Empty ? "-" : await GetPersonName(gt);
                                    }
                                    else
                                    if (_params.ChartCategoryField.Contains("ConfigurationItemsId"))
                                    {
                                        Guid gt = ((List<Guid>)itPrperty).Count() > 0 ? ((List<Guid>)itPrperty).FirstOrDefault() : Guid.Empty;
                                        categoryFieldKey = gt == Guid.Empty ? "-" : await GetConfigurationItemName(gt);
                                    }
                                    else
                                    if (_params.ChartCategoryField.Contains("AssetsId"))
                                    {
                                        groupingObjectType = 1;
                                        Guid gt = ((List<Guid>)itPrperty).Count() > 0 ? ((List<Guid>)itPrperty).FirstOrDefault() : Guid.Empty;
                                        categoryFieldKey = gt == Guid.Empty ? "-" : await GetAssetName(gt);
                                    }
                                    else
                                    if (_params.ChartCategoryField.Contains("IssueSolutionsId"))
                                    {
                                        groupingObjectType = 0;
                                        Guid gt = ((List<Guid>)itPrperty).Count() > 0 ? ((List<Guid>)itPrperty).FirstOrDefault() : Guid.Empty;
                                        categoryFieldKey = gt == Guid.Empty ? "-" : await GetIssueSolution(gt);
                                    }
                                    else
                                    {
                                        // Any remaining value that implements INameable is named
                                        // in the context's user language; anything else keeps the
                                        // label set earlier.
                                        if (itPrperty is Pelbefen.Shared.Reports.INameable)
                                        {
                                            categoryFieldKey = (itPrperty as Pelbefen.Shared.Reports.INameable).GetName(context.UserLanguage);
                                        }
                                    }
                                }
                            }

                        }
                    }

                    // With a series, one ReportData is added per subgroup and carries both labels;
                    // without one, one ReportData is added per top group.
                    if (item.Subgroups != null)
                    {
                        foreach (System.Linq.Dynamic.Core.GroupResult subItem in item.Subgroups)
                        {
                            IEnumerable<IssueDAORepository.UserDefinedServiceDeskReportDataItem> subIts = subItem.Items.Cast<IssueDAORepository.UserDefinedServiceDeskReportDataItem>();
                            object subItPrperty = GetUserDefinedPropertyValue(subIts.FirstOrDefault(), fieldName);

                            string subfieldKey = "-";

                            // The subgroup id is the first item's value as text, not the subgroup
                            // key, so for a date series it is the DateTime's own text rather than
                            // the period text.
                            string subGroupingObjectId = subItPrperty == null ? string.Empty : subItPrperty.ToString();

                            // Subgroup labels follow the same sequence as category labels: Guid
                            // translation first, "-" for null on non-attribute fields, then text
                            // values. Next come text keys of attribute or date series, INameable
                            // names, and finally the first id of the list fields.
                            if (subItPrperty is Guid)
                            {
                                Guid gt = (Guid)subItPrperty;
                                subfieldKey = await AggregateTranslate(gt, fieldName);
                            }
                            if (subItPrperty == null && !fieldName.Contains("Attribute"))
                            {
                                subfieldKey = "-";
                            }
                            else
                            {
                                if (subItPrperty is string)
                                {
                                    subfieldKey = subItPrperty as string;
                                }
                                else
                                {
                                    // For a date series the subgroup key is the period text built
                                    // by groupSelector2, so the label matches the period and not
                                    // the raw date.
                                    if ((fieldName.Contains("Attribute") || _params.ChartField.Contains("Date")) && subItem.Key is string)
                                    {
                                        subfieldKey = subItem.Key as string;
                                    }
                                    else
                                    {
                                        if (subItPrperty is Pelbefen.Shared.Reports.INameable)
                                        {
                                            subfieldKey = (subItPrperty as Pelbefen.Shared.Reports.INameable).GetName(context.UserLanguage);
                                        }
                                        else if (fieldName == "ConfigurationItemsId")
                                        {
                                            Guid gt = ((List<Guid>)subItPrperty).Count() > 0 ? ((List<Guid>)subItPrperty).FirstOrDefault() : Guid.Empty;
                                            subfieldKey = gt == Guid.Empty ? "-" : await GetConfigurationItemName(gt);
                                        }
                                        else
                                        if (fieldName.Contains("AssetsId"))
                                        {
                                            Guid gt = ((List<Guid>)subItPrperty).Count() > 0 ? ((List<Guid>)subItPrperty).FirstOrDefault() : Guid.Empty;
                                            subfieldKey = gt == Guid.Empty ? "-" : await GetAssetName(gt);
                                        }
                                        else
                                        if (fieldName.Contains("IssueSolutionsId"))
                                        {
                                            Guid gt = ((List<Guid>)subItPrperty).Count() > 0 ? ((List<Guid>)subItPrperty).FirstOrDefault() : Guid.Empty;
                                            subfieldKey = gt == Guid.Empty ? "-" : await GetIssueSolution(gt);
                                        }
                                    }
                                }
                            }

                            // The metric is computed over the subgroup's items only, while Count
                            // is always the number of items in the subgroup, whatever the metric.
                            double calculatedValue = CalculateAggregateValueByMetric(subIts, _params.Type, _params.MetricsItem);

                            result.Add(new Domain.Entities.ReportDatas.ReportData
                            {
                                CategoryField = categoryFieldKey,
                                Field = subfieldKey,
                                Data = calculatedValue,
                                GroupingObjectId = groupingObjectId,
                                SubgroupingObjectId = subGroupingObjectId,
                                Count = subItem.Count,
                            });
                        }
                    }
                    else
                    {
                        //...здесь сабов нет
                        double calculatedValue = CalculateAggregateValueByMetric(its, _params.Type, _params.MetricsItem);
                        // Top-level row: the metric covers every item of the group, Field and
                        // SubgroupingObjectId are left unset, and GroupingObjectType is passed
                        // only in this shape.
                        result.Add(new Domain.Entities.ReportDatas.ReportData
                        {
                            CategoryField = categoryFieldKey,
                            Data = calculatedValue,
                            Count = item.Count,
                            GroupingObjectId = groupingObjectId,
                            GroupingObjectType = groupingObjectType
                        });

                    }

                }
            }

            var query = result;

            // Condition filters on the computed Data, and a missing ConditionValue compares
            // against 0, so GreaterThan with no value keeps only rows above 0. Any other Condition
            // text, null included, keeps every row.
            if (_params.Condition == "GreaterThan")
            {
                query = query.Where(x => x.Data > (_params.ConditionValue.HasValue ? _params.ConditionValue.Value : 0.0d)).ToList();
            }
            else if (_params.Condition == "LessThan")
            {
                query = query.Where(x => x.Data < (_params.ConditionValue.HasValue ? _params.ConditionValue.Value : 0.0d)).ToList();
            }


            // Sorted by series label, then by category label; rows without a series have a null
            // Field and sort ahead of rows that have one.
            var query2 = query.OrderBy(x => x.Field).ThenBy(x => x.CategoryField);

            List<ReportDataDto> reportDataDtoes = mapper.Map<List<ReportDataDto>>(query2);
            DataAccessResult<ReportDataDto> r = new DataAccessResult<ReportDataDto>(reportDataDtoes);
            // The total comes from the repository result's paging data under "Total", not from the
            // number of chart rows built here.
            r.SetTotalCount(dar.Paging["Total"]);

            return r;

            // Reads a value from a data item by field name. Names containing "Attribute" go to the
            // item's attribute values, and every other name is read as a property by reflection.
            object GetUserDefinedPropertyValue(object src, string propName)
            {
                if (propName.Contains("Attribute"))
                {
                    // An attribute name carries a Guid between the "Attribute" prefix and an
                    // optional "Id" or "Label" suffix. Stripping those must leave a parseable
                    // Guid, or null is returned. Only the first entry of AttributeValues is used,
                    // and an item with no entries yields null.
                    if (Guid.TryParse(propName.Replace("Attribute", "").Replace("Id", "").Replace("Label", ""), out _))
                    {
                        var dataItem = (IssueDAORepository.UserDefinedServiceDeskReportDataItem)src;
                        if (dataItem.AttributeValues.Count < 1)
                            return null;

                        object value = dataItem.AttributeValues.First();
                        // A name containing "Id" returns the raw stored value so it can act as a
                        // group key. Otherwise a non-string value is cast to Guid and resolved to
                        // dictionary text, blocking on the async lookup, while a string is
                        // returned as is.
                        if (propName.Contains("Id"))
                            return value;

                        if (!(value is string))
                            return GetDictionaryValue((Guid)value).GetAwaiter().GetResult();

                        return value.ToString();
                    }
                    return null;
                }

                // Plain fields are read by reflection. A null item, an unknown property name or a
                // throwing getter all end in null instead of an exception, which puts such items
                // into the null group.
                try
                {
                    return src.GetType().GetProperty(propName).GetValue(src, null);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        #endregion Other


        /// <summary>
        /// 1) Prijaty
        /// </summary>
        /// <returns></returns>
        public async Task<ReportDataDynamicDto> GetReportInTimeDynamicAsync(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            // Renders the in-time counts as a pivot table: one row per group label, one column per
            // subgroup, and each cell formatted as created/closed.
            List<IssuesReportInTimeDataDto> data = await GetReportInTimeData(dataQuery, aggregate, subAggregate, accessLevels);
            return BuildInTimeDynamic(data, "Both");
        }

        /// <summary>
        /// Counts issues created and issues closed per group. Both groupings run over the same
        /// repository rows: created counts use every row, and closed counts use only rows with a
        /// ClosedDate. For a date aggregate, created issues fall in the period of CreatedDate and
        /// closed ones in the period of ClosedDate. One period can therefore show both the issues
        /// opened in it and those closed in it.
        /// </summary>
        public async Task<List<IssuesReportInTimeDataDto>> GetReportInTimeData(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            List<IssueDAORepository.ServiceDeskReportDataItem> items = await context.IssueRepository.GetReportData(dataQuery, aggregate, subAggregate, userService.UserId, !userService.UserIsAgent(), accessLevels);

            // Функция группировки
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector2 = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));

            // Date aggregates replace the raw field selectors with period-text selectors, because
            // GetGroupedFieldName maps every date aggregate to CreatedDate.
            if (IsDateAggregate(aggregate))
            {
                groupSelector = GetDateGroupFieldSelector(aggregate, "CreatedDate");
                groupSelector2 = GetDateGroupFieldSelector(aggregate, "ClosedDate");
            }

            // Группиовка по типу метрики
            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector };
            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors2 = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector2 };
            // The second-level selector is shared, so created and closed rows are split by the
            // same subgroup field.
            if (subAggregate.HasValue)
            {
                Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector2ndOrder = x => GetObjectPropertyValue(x, GetGroupedFieldName(subAggregate.Value));
                selectors = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector, groupSelector2ndOrder };
                selectors2 = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector2, groupSelector2ndOrder };
            }

            // Group by multiple columns
            List<System.Linq.Dynamic.Core.GroupResult> result = items.GroupByMany(selectors).ToList();
            List<System.Linq.Dynamic.Core.GroupResult> resultGroupedClosed = items.Where(x => x.ClosedDate != null).GroupByMany(selectors2).ToList();

            // Passing the date field name makes GetReportData read the period from that field and
            // merge rows whose labels coincide.
            List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto> newed = await GetReportData(result, aggregate, subAggregate, "CreatedDate");
            List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto> closed = await GetReportData(resultGroupedClosed, aggregate, subAggregate, "ClosedDate");

            // Rows are matched by group and subgroup label. Sorting the label text orders date
            // periods chronologically because every period format starts with the year, as in
            // "yyyy.MM" or "yyyy Wnn".
            return (JoinNewedClosed(newed, closed).OrderBy(x => x.AggregateFieldData)).ToList();
        }
        /// <summary>
        /// Combines in-time and SLA-expired counts per group and subgroup label. The two lists are
        /// computed independently from the same query and merged by FullOuterJoinInTimeSLAExpired.
        /// A label present in only one list still appears, with zeros for the other list's counts.
        /// </summary>
        public async Task<List<IssuesReportInTimeSLAExpiredDataDto>> GetReportInTimeSLAExpiredData(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            List<IssuesReportInTimeSLAExpiredDataDto> result = new List<IssuesReportInTimeSLAExpiredDataDto>();
            List<IssuesReportInTimeDataDto> reportInTimeData = await GetReportInTimeData(dataQuery, aggregate, subAggregate, accessLevels);
            List<IssueSLAExpiredDataDto> reportSLAExpiredData = (await GetReportExpiredSLAData(dataQuery, aggregate, subAggregate, accessLevels)).OrderBy(x => x.Group).ToList();
            return FullOuterJoinInTimeSLAExpired(reportInTimeData, reportSLAExpiredData);
        }

        public async Task<List<IssueSLAExpiredDataDto>> GetReportExpiredSLAData(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            // Counts issues whose SLA expired in response and, separately, in resolution, per
            // group and subgroup.
            List<IssueDAORepository.ServiceDeskReportSLADataItem> items = await context.IssueRepository.GetReportSLAExpiredData(dataQuery, aggregate, subAggregate, userService.UserId, !userService.UserIsAgent(), accessLevels);

            // True when the assignee person is either the aggregate or the sub-aggregate. In that
            // case each issue is split into one copy per assignee, so an issue with two assignees
            // counts once for each.
            var issueAssigneePersonAggregate = aggregate == (int)Aggregate.AssigneePerson || (subAggregate.HasValue && subAggregate.Value == (int)Aggregate.AssigneePerson);

            if (issueAssigneePersonAggregate)
            {
                items = DistributeReportItemsForAssigneePersons(items);
            }

            // Функция группировки
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector2 = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));

            // Группиовка по типу метрики

            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector };
            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors2 = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector2 };
            if (subAggregate.HasValue)
            {
                Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector2ndOrder = x => GetObjectPropertyValue(x, GetGroupedFieldName(subAggregate.Value));
                selectors = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector, groupSelector2ndOrder };
                selectors2 = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector2, groupSelector2ndOrder };
            }

            // Group by multiple columns
            List<System.Linq.Dynamic.Core.GroupResult> resultExpiredInResponse = items.Where(x => x.SLAExpiredInResponse).GroupByMany(selectors).ToList();
            List<System.Linq.Dynamic.Core.GroupResult> resultExpiredInResolution = items.Where(x => x.SLAExpiredInResolution).GroupByMany(selectors2).ToList();

            // An empty date field name means each group yields its own row with no merging by
            // label, and date keys are not converted to periods here.
            List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto> expiredInResponse = await GetReportData(resultExpiredInResponse, aggregate, subAggregate, "");
            List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto> expiredInResolution = await GetReportData(resultExpiredInResolution, aggregate, subAggregate, "");

            // JoinExpired pairs the response and resolution rows by group and subgroup label.
            return JoinExpired(expiredInResponse, expiredInResolution);
        }

        public async Task<List<IssueSLAPercentageDataDto>> GetReportSLAPercentageData(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            // SLA percentages per group. After the assignee split when needed, rows are grouped by
            // GroupExpr on the aggregate, with CreatedDate as the date field, and optionally
            // sub-grouped. BuildSLAPercentage then computes the OK and expired shares.
            List<IssueDAORepository.ServiceDeskReportSLADataItem> items = await context.IssueRepository.GetReportSLAPercentageData(dataQuery, aggregate, subAggregate, userService.UserId, !userService.UserIsAgent(), accessLevels);
            if (aggregate == (int)Aggregate.AssigneePerson || (subAggregate.HasValue && subAggregate.Value == (int)Aggregate.AssigneePerson))
            {
                items = DistributeReportItemsForAssigneePersons(items);
            }

            Func<IssueDAORepository.ServiceDeskReportSLADataItem, object> groupKey = GroupExpr<IssueDAORepository.ServiceDeskReportSLADataItem>(aggregate, "CreatedDate");
            Func<IssueDAORepository.ServiceDeskReportSLADataItem, object> subGroupSelector = subAggregate.HasValue ? GroupExpr<IssueDAORepository.ServiceDeskReportSLADataItem>(subAggregate.Value, "CreatedDate") : null;

            var groupWithSubGroup = GroupWithSubgroups(items, groupKey, subGroupSelector);
            return await BuildSLAPercentage(groupWithSubGroup, aggregate, subAggregate);
        }

        public async Task<List<ReportIssueSummaryDataDto>> GetReportIssueSummarySLADataV2(DataQuery dataQuery, int aggregate, int? subAggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            // Summary of SLA buckets per group of the aggregate only. subAggregate reaches the
            // repository and the assignee check but creates no subgroups in this method.
            var data = await context.IssueRepository.GetReportSLAPercentageData(dataQuery, aggregate, subAggregate, userService.UserId, !userService.UserIsAgent(), accessLevels);
            var issueAssigneePersonAggregate = aggregate == (int)Aggregate.AssigneePerson || (subAggregate.HasValue && subAggregate.Value == (int)Aggregate.AssigneePerson);

            if (issueAssigneePersonAggregate)
            {
                data = DistributeReportItemsForAssigneePersons(data);
            }

            // Each issue falls in at most one bucket. With a response SLA but no resolution SLA
            // and still open, it is new and not responded, split by response expiry. With a
            // resolution SLA it counts as in progress while open and closed afterwards, split by
            // resolution expiry. Issues with no SLA, and closed issues with only a response SLA,
            // land in no bucket. The average is set only for the assignee aggregate with a Guid
            // key. It covers these rows whose AssigneePersonId contains that person, divided by 60
            // and rounded: 90 and 150 give 2, and no match gives 0.
            var avgTimeInResolution = await context.IssueRepository.GetSLAAverageTime(dataQuery);

            // Group by
            var formatGroupes = data
                .GroupBy(GroupExpr<IssueDAORepository.ServiceDeskReportSLADataItem>(aggregate, "CreatedDate"))
                .Select(g => new ReportIssueSummaryDataDto
                {
                    Group = GetGroupedFieldValue(g.Key, aggregate, "").GetAwaiter().GetResult(),
                    GroupingObjectId = g.Key != null ? g.Key.ToString() : String.Empty,
                    NewNotResponded = g.Count(x => x.HasSLAInResponse && !x.HasSLAInResolution && x.SLAExpiredInResponse == false && x.ClosedDate == null),
                    NewNotRespondedSLAExipred = g.Count(x => x.HasSLAInResponse && !x.HasSLAInResolution && x.SLAExpiredInResponse && x.ClosedDate == null),
                    InProgress = g.Count(x => x.HasSLAInResolution && x.SLAExpiredInResolution == false && x.ClosedDate == null),
                    ExpiredInProgress = g.Count(x => x.HasSLAInResolution && x.SLAExpiredInResolution && x.ClosedDate == null),
                    Closed = g.Count(x => x.HasSLAInResolution && x.SLAExpiredInResolution == false && x.ClosedDate != null),
                    ClosedSLAExpired = g.Count(x => x.HasSLAInResolution && x.SLAExpiredInResolution && x.ClosedDate != null),
                    AvarageResolutionTime = issueAssigneePersonAggregate && g.Key is Guid id
                        ? Math.Round((avgTimeInResolution.Where(x => x.AssigneePersonId.Contains(id)).Average(y => y.SLAResolutionTime) ?? 0) / 60.0, 2)
                        : 0
                });

            //Result
            var result = formatGroupes
                .OrderBy(x => x.Group)
                .ToList();

            // Groups are dropped when every bucket is zero. A group holding
            // only unexpired, unresponded issues is therefore kept.
            result.RemoveAll(x => x.NewNotResponded == 0
                        && x.NewNotRespondedSLAExipred == 0
                        && x.InProgress == 0
                        && x.ExpiredInProgress == 0
                        && x.Closed == 0
                        && x.ClosedSLAExpired == 0
                        && x.AvarageResolutionTime == 0);

            // The group labels in the Select were resolved by blocking on the async lookup while
            // the list was being built.
            return result;
        }

        public async Task<List<Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto>> GetIssueQuestionnaireFilledRelatedToNotFilled(DataQuery dataQuery, int aggregate, List<IssueDataAccessLevel> accessLevels = null)
        {
            // Counts, per group, the issues with a filled questionnaire against all issues in the
            // query.
            List<IssueDAORepository.ServiceDeskReportDataItem> items = await context.IssueRepository.GetReportData(dataQuery, aggregate, null, userService.UserId, !userService.UserIsAgent(), accessLevels);

            // An aggregate of -1 skips grouping and returns a single row with empty labels,
            // counting filled issues against all issues.
            if (aggregate == -1)
            {
                //v případě že ve filtru nevybral zákazníka
                return new List<IssueQuestionnaireFilledRelatedToNotFilledReportDto>
                {
                    new IssueQuestionnaireFilledRelatedToNotFilledReportDto
                    {
                        AggregateField = string.Empty,
                        AggregateFieldId = string.Empty,
                        Filled = items.Count(x => x.IsQuestionnaireFill),
                        TotalIssues = items.Count(),
                    }
                };
            }

            // Функция группировки
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));
            Func<IssueDAORepository.ServiceDeskReportDataItem, object> groupSelector2 = x => GetObjectPropertyValue(x, GetGroupedFieldName(aggregate));

            // Группиовка по типу метрики
            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector };
            Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] selectors2 = new Func<IssueDAORepository.ServiceDeskReportDataItem, object>[] { groupSelector2 };

            // Group by multiple columns
            List<System.Linq.Dynamic.Core.GroupResult> resultGroupedFilled = items.Where(x => x.IsQuestionnaireFill).GroupByMany(selectors).ToList();
            List<System.Linq.Dynamic.Core.GroupResult> resultGroupedNotFilled = items.GroupByMany(selectors2).ToList();

            // An empty date field gives one row per group with no merging; the identifiers from
            // GetGroupedFieldIdentificationValue become the join key.
            List<ReportDataDto> filled = await GetReportData(resultGroupedFilled, aggregate, null, "");
            List<ReportDataDto> notFilled = await GetReportData(resultGroupedNotFilled, aggregate, null, "");

            return JoinIssueQuestionnaireFilledRelatedToNotFilled(filled, notFilled);
        }

        /// <summary>
        /// Distribution of questionnaire answers. It runs the user-defined chart pipeline with
        /// ForQuestionnaire set and the calling user's access levels, then turns each row's Data
        /// into a count and a percentage. It needs the constructor that sets both the conditional
        /// service and the mapper.
        /// </summary>
        public async Task<List<IssueQuestionnaireValueReportDto>> GetIssueQuestionnaireValue(GetIssueQuestionnaireValueReportDataListQuery dataQuery)
        {
            List<IssueDataAccessLevel> accessLevels = await _conditionalService.GetIssueDataAccessLevels();
            var data = await GetReportData(dataQuery, dataQuery.ChartCategoryField, dataQuery.ChartField, userService.UserId, !userService.UserIsAgent(), accessLevels, new IssueDAORepository.UserDefinedReportOptions() { ForQuestionnaire = true });
            var total = data.GetTotalCount();
            var result = data.Data;
            // Without a series field, the denominator is the paging total of the whole result.
            // With one, the denominator is recomputed for each row as the sum of Data over rows
            // with the same Field. For example, rows of 2 and 6 in one series give 25 and 75
            // percent.
            var loadField = !string.IsNullOrEmpty(dataQuery.ChartField);

            List<IssueQuestionnaireValueReportDto> results = new();
            foreach (var item in result)
            {
                // Data is truncated toward zero by the cast to int; with the Count metric it is
                // already a whole number.
                var count = (int)item.Data;
                if (!loadField)
                {
                    results.Add(new IssueQuestionnaireValueReportDto
                    {
                        AggregateField = item.CategoryField,
                        Count = count,
                        Percent = Math.Round((count * 100.0) / total, 2),
                    });
                    continue;
                }

                total = (int)data.Data.Where(x => x.Field == item.Field).Sum(x => x.Data);
                results.Add(new IssueQuestionnaireValueReportDto
                {
                    AggregateField = item.CategoryField,
                    Field = item.Field,
                    Count = count,
                    Percent = Math.Round((count * 100.0) / total, 2),
                });
            }
            return results;
        }

        public async Task<List<IssueSLAAverageTimeDataDto>> GetReportSLAAverageTime(DataQuery request, int aggregate, int? subAggregate, Guid? userId = null, bool myIssues = false)
        {
            // Average SLA times per group and subgroup. Unlike the other SLA reports, it takes the
            // user id and my-issues flag from the caller instead of userService and does no
            // assignee split.
            List<IssueDAORepository.ReportSLAAverageTimeItem> items = await context.IssueRepository.GetReportSLAAverageTimeData(request, aggregate, subAggregate, userId, myIssues);

            Func<IssueDAORepository.ReportSLAAverageTimeItem, object> groupKey = GroupExpr<IssueDAORepository.ReportSLAAverageTimeItem>(aggregate, "CreatedDate");
            Func<IssueDAORepository.ReportSLAAverageTimeItem, object> subGroupSelector = subAggregate.HasValue ? GroupExpr<IssueDAORepository.ReportSLAAverageTimeItem>(subAggregate.Value, "CreatedDate") : null;

            var groupWithSubGroup = GroupWithSubgroups(items, groupKey, subGroupSelector);
            return await CalculateSLAAverageTime(groupWithSubGroup, aggregate, subAggregate);
        }

        public async Task<DataAccessResult<ReportUnitTypeDataDto>> GetReportWorkTimeGroupedByPersonInTime(DataQuery dataQuery, int? aggregateField, int? subAggregateField, EReportUnitType unitType, string unitTypeMask, string column, List<WorkLogDataAccessLevel> accessLevels = null)
        {
            // Sums one work log column per group and, when a sub-aggregate is given, per subgroup,
            // converting each sum with ReportHelper.ConvertWorkTime. A null aggregate field
            // becomes 0. Rows without subgroups have an empty CategoryField, and subgroup rows
            // carry the group label in Field and the subgroup label in CategoryField. The total
            // count is always set to 0.
            var aggregate = aggregateField ?? 0;
            Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, object> groupKey = GroupExpr(aggregate);
            Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, object> subGroupSelector = subAggregateField.HasValue ? GroupExpr(subAggregateField.Value) : null;

            // Resolved before the query, so an unsupported column name throws ArgumentException
            // without touching the repository.
            Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, int> columnAccessor = GetWorkLogColumnAccessor(column);
            var items = await context.IssueWorkLogRepository.GetReportWorkTimeGroupedByPersonInTime(dataQuery, aggregate, subAggregateField, unitType, accessLevels);
            var groupWithSubGroup = GroupWithSubgroups(items, groupKey, subGroupSelector);

            var result = new List<ReportUnitTypeDataDto>();
            foreach (var group in groupWithSubGroup)
            {
                // Group label built from the group key; a null label becomes an empty string.
                string groupValue = await GetGroupedFieldValue(group.Key, aggregate, "") ?? String.Empty;
                if (group.SubGroups is null)
                {
                    // Each item's int column is widened to double and summed, and only the sum is
                    // converted to the requested unit.
                    var workTime = group.Items.Sum(x => (double)columnAccessor.Invoke(x));
                    var convertedWorkTime = ReportHelper.ConvertWorkTime(workTime, unitType, unitTypeMask);

                    result.Add(new ReportUnitTypeDataDto
                    {
                        Field = groupValue,
                        CategoryField = "",
                        Data = convertedWorkTime
                    });
                }
                else
                {
                    foreach (var subGroup in group.SubGroups)
                    {
                        var workTime = subGroup.Items.Sum(x => (double)columnAccessor.Invoke(x));
                        var convertedWorkTime = ReportHelper.ConvertWorkTime(workTime, unitType, unitTypeMask);

                        result.Add(new ReportUnitTypeDataDto
                        {
                            Field = groupValue,
                            CategoryField = await GetGroupedFieldValue(subGroup.Key, subAggregateField.Value, "") ?? String.Empty,
                            Data = convertedWorkTime
                        });
                    }
                }
            }

            // Sorted by group label, then by subgroup label; group-only rows share the empty
            // CategoryField.
            var reportData = result.OrderBy(x => x.Field).ThenBy(x => x.CategoryField).ToList();
            var totalCount = 0;
            var r = new DataAccessResult<ReportUnitTypeDataDto>(reportData);
            r.SetTotalCount(totalCount);

            return r;
        }

        /// <summary>
        /// Ids of the work logs that the saved report counts in a group (and sub-group), each named
        /// by its key as text, empty for none: the rows and grouping of
        /// GetReportWorkTimeGroupedByPersonInTime with the report's own fields and filters.
        /// </summary>
        public async Task<List<Guid>> GetReportWorkTimeGroupWorkLogIds(Guid reportId, string group, string subGroup, List<WorkLogDataAccessLevel> accessLevels = null)
        {
            // The report id must match exactly one stored definition, or Single throws. Its
            // DataParameters JSON supplies the aggregate fields, filters and unit type used for
            // the query.
            var parameters = Newtonsoft.Json.JsonConvert.DeserializeObject<Pelbefen.BusinessLogic.Services.Common.Reports.ReportDataParameters>((await context.ReportDefinitionRepository.GetAsync(reportId)).Data.Single().DataParameters);
            // Missing or non-numeric aggregate text falls back to 0, as a null aggregate does in
            // GetReportWorkTimeGroupedByPersonInTime, and a non-numeric sub-aggregate means no
            // subgroups.
            var aggregate = int.TryParse(parameters.AggregateField, out var field) ? field : 0;
            int? subAggregate = int.TryParse(parameters.SubAggregateField, out var subField) ? subField : null;
            var items = await context.IssueWorkLogRepository.GetReportWorkTimeGroupedByPersonInTime(ReportDefinitionService.BuildDataQuery(null, parameters.Filters), aggregate, subAggregate, parameters.UnitType, accessLevels);
            // Keys are compared as text, with a null key written as "", and a null group or
            // subGroup selects everything. When a group has no subgroups, all its items are
            // returned and subGroup is ignored.
            return GroupWithSubgroups(items, GroupExpr(aggregate), subAggregate.HasValue ? GroupExpr(subAggregate.Value) : null)
                .Where(g => group == null || (g.Key?.ToString() ?? "") == group)
                .SelectMany(g => g.SubGroups?.Where(x => subGroup == null || (x.Key?.ToString() ?? "") == subGroup).SelectMany(x => x.Items) ?? g.Items)
                .Select(x => x.Id).ToList();
        }

        /// <summary>
        /// Maps the column name to an int accessor: null, empty and "WorkTime" all read WorkTime,
        /// and any other name except "WorkTimeToBilling" throws ArgumentException.
        /// </summary>
        private static Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, int> GetWorkLogColumnAccessor(string column)
        {
            Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, int> columnAccessor = column switch
            {
                null or "" or "WorkTime" => x => x.WorkTime,
                "WorkTimeToBilling" => x => x.WorkTimeToBilling,
                _ => throw new ArgumentException($"[ServiceDeskReportDataBuilder] Work log column '{column}' is not supported", nameof(column))
            };
            return columnAccessor;
        }

        public async Task<DataAccessResult<WorkTimeGroupedPerPersonPerWorkTypeDto>> GetReportWorkTimeGroupedPerPersonPerWorkType(DataQuery dataQuery, EReportUnitType unitType, string unitTypeMask, string column, List<WorkLogDataAccessLevel> accessLevels = null)
        {
            Func<IssueWorkLogDAORepository.ReportWorkTimeGroupedByPersonInTimeItem, int> columnAccessor = GetWorkLogColumnAccessor(column);

            // The aggregate and sub-aggregate are fixed to work log person and work log type, so
            // the caller chooses only the column, unit and filters.
            var aggregate = (int)Aggregate.WorkLogPerson;
            var subAggregateField = (int)Aggregate.WorkLogType;
            var items = await context.IssueWorkLogRepository.GetReportWorkTimeGroupedByPersonInTime(dataQuery, aggregate, subAggregateField, unitType, accessLevels);

            // One group per person and work type pair, ordered by the person's full name with
            // login, then by work type name. Both names come from blocking on async lookups, once
            // for sorting and again for the summary row.
            var result = items
                .GroupBy(x => new { x.PersonId, x.WorklogTypeId })
                .OrderBy(x => GetPersonFullNameWithUserLogin(x.Key.PersonId).GetAwaiter().GetResult())
                .ThenBy(x => GetWorklogType(x.Key.WorklogTypeId).GetAwaiter().GetResult())
                .SelectMany(g =>
                {
                    // The summary row holds the group's total time, with no date, converted once
                    // from the summed column.
                    double workTime = g.Sum(x => (double)columnAccessor.Invoke(x));
                    var workLogSummary = new WorkTimeGroupedPerPersonPerWorkTypeDto
                    {
                        Person = GetPersonFullNameWithUserLogin(g.Key.PersonId).GetAwaiter().GetResult(),
                        WorkType = GetWorklogType(g.Key.WorklogTypeId).GetAwaiter().GetResult(),
                        Date = null,
                        Time = ReportHelper.ConvertWorkTime(workTime, unitType, unitTypeMask)
                    };

                    // One detail row follows per work log, sorted by WorkDate, with blank person
                    // and type, the date as dd/MM/yyyy, and each log's own time converted.
                    var workLogDetails = g
                        .OrderBy(x => x.WorkDate)
                        .Select(x => new WorkTimeGroupedPerPersonPerWorkTypeDto
                        {
                            Person = "",
                            WorkType = "",
                            Date = x.WorkDate.ToString("dd/MM/yyyy"),
                            Time = ReportHelper.ConvertWorkTime(columnAccessor(x), unitType, unitTypeMask)
                        });

                    return new[] { workLogSummary }.Concat(workLogDetails);
                }).ToList();

            var r = new DataAccessResult<WorkTimeGroupedPerPersonPerWorkTypeDto>(result);
            // The total count is always 0 here, whatever the number of rows.
            r.SetTotalCount(0);

            return r;
        }

        public async Task<DataAccessResult<IssuesReportRenewalsDataDto>> GetIssuesReportRenewals(DataQuery dataQuery, int aggregate, int? subAggregate)
        {
            // Counts reopenings per assignee or per closing period. Only the assignee person
            // aggregate and date aggregates produce rows; any other aggregate returns an empty
            // list.
            List<IssueDAORepository.IssuesReportRenewalsDataItem> items = await context.IssueRepository.GetReportRenevalsData(dataQuery, aggregate, null, userService.UserId, !userService.UserIsAgent());

            var reportDataDict = new Dictionary<string, IssuesReportRenewalsDataDto>();
            // Each issue's history is walked in the order the repository returns it, keeping the
            // latest assignee and the latest parsed closed date seen so far.
            foreach (var issue in items)
            {
                Guid? id = default;
                string group = null;
                DateTime? closedDate = default;

                // Выбираем исполнителя и дату последнего закрытия
                foreach (var item in issue.History)
                {
                    if (item.AttributeDefinitionSystemCode == SystemAttributeCode.IssueAssigneePerson)
                    {
                        id = item.NewValueId;
                        group = item.NewValueText;
                    }

                    // The closed date comes from OldValueText. Because this check runs before the
                    // renewal check, an entry that clears the closed date also supplies the date
                    // being cleared. Text that does not parse as a date leaves the previous value
                    // in place.
                    if (item.AttributeDefinitionSystemCode == SystemAttributeCode.IssueClosedDate
                        // kvuli migraci 3.12.2024 - problem atribut s hodnotou a ne s idem
                        && item.OldValueText != null && DateTime.TryParse(item.OldValueText, out DateTime _closedDate))
                    {
                        closedDate = _closedDate;
                    }

                    // An IssueClosedDate entry with a null new value counts as one renewal,
                    // attributed to the state gathered up to and including this entry.
                    if (item.AttributeDefinitionSystemCode == SystemAttributeCode.IssueClosedDate && item.NewValueText == null)
                    {
                        string? reportDataKey = null;
                        string? groupText = null;

                        // Assignee grouping uses the assignee id text as key and the history text
                        // as label; with no assignee seen yet, the renewal is not counted. Date
                        // grouping uses the period text of the cleared closed date as both key and
                        // label.
                        if (aggregate == (int)Aggregate.AssigneePerson)
                        {
                            if (id.HasValue)
                            {
                                reportDataKey = id.Value.ToString();
                                groupText = group;
                            }
                        }
                        else if (AggregateExt.IsDate(aggregate) && closedDate.HasValue)
                        {
                            reportDataKey = FormatDateToAggregate(closedDate, aggregate);
                            groupText = reportDataKey;
                        }

                        if (!string.IsNullOrEmpty(reportDataKey))
                        {
                            IssuesReportRenewalsDataDto reportData;
                            // The first renewal for a key creates its row and fixes its label;
                            // later renewals only increment the count.
                            if (!reportDataDict.TryGetValue(reportDataKey, out reportData))
                            {
                                reportData = new IssuesReportRenewalsDataDto()
                                {
                                    Group = groupText,
                                    NumberOfRenewals = 0
                                };
                                reportDataDict.Add(reportDataKey, reportData);
                            }

                            reportData.NumberOfRenewals += 1;
                        }
                    }
                }
            }

            // Sorted by label; the total count equals the number of distinct keys.
            List<IssuesReportRenewalsDataDto> query = reportDataDict.Values
                .OrderBy(x => x.Group)
                .ToList();

            DataAccessResult<IssuesReportRenewalsDataDto> r = new DataAccessResult<IssuesReportRenewalsDataDto>(query);
            r.SetTotalCount(reportDataDict.Count);

            return r;
        }


        /// <summary>
        /// Turns GroupByMany results over ServiceDeskReportDataItem into ReportDataDto rows. Labels
        /// come from GetGroupedFieldValue and ids from GetGroupedFieldIdentificationValue, both
        /// read from the group's first item, and Data is the item count. With a non-empty date
        /// field, a row already holding the same labels absorbs the new count, so labels of 3 and 4
        /// items merge into 7. With an empty field, every group adds its own row.
        /// </summary>
        private async Task<List<ReportDataDto>> GetReportData(List<System.Linq.Dynamic.Core.GroupResult> groupedData, int aggregate, int? subAggregate, string dateAggregateField = "")
        {
            List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto> reportData = new List<Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto>();
            foreach (var item in groupedData)
            {
                // Перечисляем все элементы
                IEnumerable<IssueDAORepository.ServiceDeskReportDataItem> items = item.Items.Cast<IssueDAORepository.ServiceDeskReportDataItem>();

                // Получаем значение группировки
                string groupedFieldValue = await GetGroupedFieldValue(items.FirstOrDefault(), aggregate, dateAggregateField);
                string groupedFieldIdentificator = await GetGroupedFieldIdentificationValue(items.FirstOrDefault(), aggregate, dateAggregateField);

                // Разбираем подгруппы
                if (item.Subgroups != null)
                {
                    // Subgroup rows put the group label in Field and the subgroup label in
                    // CategoryField; subAggregate must have a value whenever subgroups exist.
                    foreach (System.Linq.Dynamic.Core.GroupResult subitem in item.Subgroups)
                    {
                        // Перечисляем все элементы
                        items = subitem.Items.Cast<IssueDAORepository.ServiceDeskReportDataItem>();

                        // Получаем значение подгруппы
                        string subGroupedFieldValue = await GetGroupedFieldValue(items.FirstOrDefault(), subAggregate.Value, dateAggregateField);
                        string subGroupedFieldIdentificator = await GetGroupedFieldIdentificationValue(items.FirstOrDefault(), subAggregate.Value, dateAggregateField);

                        Web.DTO.Reports.ReportData.ReportDataDto? existedItem = reportData.FirstOrDefault(x => x.Field == groupedFieldValue && x.CategoryField == subGroupedFieldValue);
                        if (existedItem is null || string.IsNullOrEmpty(dateAggregateField))
                            reportData.Add(new Web.DTO.Reports.ReportData.ReportDataDto(groupedFieldValue, subGroupedFieldValue, items.Count())
                            {
                                GroupingObjectId = groupedFieldIdentificator,
                                SubgroupingObjectId = subGroupedFieldIdentificator,
                            });
                        else
                            existedItem.Data += items.Count();

                    }

                }
                else
                {
                    // Добавляем в результирующий набор без подгруппы
                    Web.DTO.Reports.ReportData.ReportDataDto? existedItem = reportData.FirstOrDefault(x => x.Field == groupedFieldValue);
                    // Without subgroups only Field is matched when looking for a row to merge
                    // into.
                    if (existedItem is null || string.IsNullOrEmpty(dateAggregateField))
                        reportData.Add(new Web.DTO.Reports.ReportData.ReportDataDto(groupedFieldValue, items.Count())
                        {
                            GroupingObjectId = groupedFieldIdentificator
                        });
                    else
                        existedItem.Data += items.Count();
                }
            }

            return reportData;
        }

        /// <summary>
        /// Adds one in-time row per created row with 0 closed. Each closed row then sets
        /// NumberOfClosed on the first row with the same group and subgroup labels, or adds a row
        /// with 0 created. For example, created {A:3} and closed {A:1, B:2} give A 3/1 and B 0/2. A
        /// matched count replaces the stored value rather than adding to it.
        /// </summary>
        private List<IssuesReportInTimeDataDto> JoinNewedClosed(List<ReportDataDto> newed, List<ReportDataDto> closed)
        {
            List<Pelbefen.Web.DTO.Reports.ReportData.IssuesReportInTimeDataDto> result = new List<Pelbefen.Web.DTO.Reports.ReportData.IssuesReportInTimeDataDto>();

            newed.ForEach(x => result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssuesReportInTimeDataDto
            (
                x.Field,
                x.GroupingObjectId,
                x.CategoryField,
                x.SubgroupingObjectId,
                (int)x.Data,
                0)));

            foreach (Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto item in closed)
            {
                Pelbefen.Web.DTO.Reports.ReportData.IssuesReportInTimeDataDto? existedItem = result.Where(x => x.AggregateFieldData == item.Field && x.SubAggregateFieldData == item.CategoryField)
                .FirstOrDefault();

                if (existedItem != null)
                    existedItem.NumberOfClosed = (int)item.Data;
                else
                    result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssuesReportInTimeDataDto
                    (
                        item.Field,
                        item.GroupingObjectId,
                        item.CategoryField,
                        item.SubgroupingObjectId,
                        0,
                        (int)item.Data));
            }

            return result;
        }
        /// <summary>
        /// Adds one row per response-expired entry with 0 resolution, then fills in resolution
        /// counts from the second list or adds rows with 0 response. For example, response {A:2}
        /// and resolution {A:1, B:4} give A 2/1 and B 0/4.
        /// </summary>
        private List<IssueSLAExpiredDataDto> JoinExpired(List<ReportDataDto> expiredInResponse, List<ReportDataDto> expiredInResolution)
        {
            List<Pelbefen.Web.DTO.Reports.ReportData.IssueSLAExpiredDataDto> result = new List<Pelbefen.Web.DTO.Reports.ReportData.IssueSLAExpiredDataDto>();
            expiredInResponse.ForEach(x => result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssueSLAExpiredDataDto
            (
                x.Field,
                (int)x.Data,
                0,
                x.CategoryField)));

            foreach (Pelbefen.Web.DTO.Reports.ReportData.ReportDataDto item in expiredInResolution)
            {
                // Response and resolution rows are matched on both the group label and the
                // subgroup label, so counts from different subgroups of one group stay apart.
                Pelbefen.Web.DTO.Reports.ReportData.IssueSLAExpiredDataDto? existedItem = result.Where(x => x.Group == item.Field && x.SubGroup == item.CategoryField).FirstOrDefault();

                if (existedItem != null)
                    existedItem.NumberOfExpierdInResolution = (int)item.Data;
                else
                    result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssueSLAExpiredDataDto
                    (
                        item.Field,
                        0,
                        (int)item.Data,
                        item.CategoryField));
            }
            return result;
        }

        private List<Web.DTO.Reports.ReportData.IssueSLAPercentageDataDto> JoinSLAPercentage(List<Web.DTO.Reports.ReportData.ReportDataDto> expiredInResponse, List<Web.DTO.Reports.ReportData.ReportDataDto> expiredInResolution, List<Web.DTO.Reports.ReportData.ReportDataDto> total)
        {
            List<Pelbefen.Web.DTO.Reports.ReportData.IssueSLAPercentageDataDto> result = new List<Pelbefen.Web.DTO.Reports.ReportData.IssueSLAPercentageDataDto>();

            foreach (var item in total)
            {
                var data = new Pelbefen.Web.DTO.Reports.ReportData.IssueSLAPercentageDataDto(item.Field, item.CategoryField, (int)item.Data, 0.0, 0.0, 0.0, 0.0);

                var expInResponse = expiredInResponse.Where(x => x.Field == item.Field && x.CategoryField == item.CategoryField).FirstOrDefault();
                var expInResolution = expiredInResolution.Where(x => x.Field == item.Field && x.CategoryField == item.CategoryField).FirstOrDefault();

                double percentNOKInResolution = (expInResponse?.Data ?? 0) / item.Data;
                double percentOKInResolution = (expInResolution?.Data ?? 0) / item.Data;

                data.PercentNOKInResponse = Math.Round((percentNOKInResolution * 100.0), 2);
                data.PercentNOKInResolution = Math.Round((percentOKInResolution * 100.0), 2);
                data.PercentOKInResponse = Math.Round((100.0 - data.PercentNOKInResponse), 2);
                data.PercentOKInResolution = Math.Round((100.0 - data.PercentNOKInResolution), 2);

                result.Add(data);
            }

            return result;
        }

        /// <summary>
        /// Projects both lists onto one shape, using zeros for the other side's counts, then groups
        /// by group and subgroup label and sums, so each label pair appears once. LINQ GroupBy
        /// keeps first-occurrence order, so in-time labels come first, followed by labels found
        /// only in the SLA list.
        /// </summary>
        private List<IssuesReportInTimeSLAExpiredDataDto> FullOuterJoinInTimeSLAExpired(List<IssuesReportInTimeDataDto> inTimeData, List<IssueSLAExpiredDataDto> slaExpiredData)
        {
            var join = inTimeData.Select(x => new
            {
                Group = x.AggregateFieldData,
                SubGroup = x.SubAggregateFieldData,
                NumberOfNew = x.NumberOfNew,
                NumberOfClosed = x.NumberOfClosed,
                NumberOfExpiredInResponse = 0,
                NumberOfExpiredInResolution = 0
            })
            .Concat(slaExpiredData.Select(y => new
            {
                Group = y.Group,
                SubGroup = y.SubGroup,
                NumberOfNew = 0,
                NumberOfClosed = 0,
                NumberOfExpiredInResponse = y.NumberOfExpierdInResponse,
                NumberOfExpiredInResolution = y.NumberOfExpierdInResolution
            }))
            .GroupBy(z => new { z.Group, z.SubGroup })
            .Select(g => new IssuesReportInTimeSLAExpiredDataDto
            {
                AggregateFieldData = g.Key.Group,
                SubAggregateFieldData = g.Key.SubGroup,
                NumberOfNew = g.Sum(x => x.NumberOfNew),
                NumberOfClosed = g.Sum(x => x.NumberOfClosed),
                NumberOfExpiredInResponse = g.Sum(x => x.NumberOfExpiredInResponse),
                NumberOfExpiredInResolution = g.Sum(x => x.NumberOfExpiredInResolution)
            }).ToList();

            return join;
        }
        /// <summary>
        /// Rows are keyed by group identifier, not label. Filled rows start with TotalIssues 0,
        /// then each all-issues row sets TotalIssues on the matching row or adds one with 0 filled.
        /// The result is sorted by label.
        /// </summary>
        private List<Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto> JoinIssueQuestionnaireFilledRelatedToNotFilled(List<ReportDataDto> filled, List<ReportDataDto> notFilled)
        {
            List<Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto> result = new List<Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto>();

            filled.ForEach(x => result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto
            (
                x.Field,
                x.GroupingObjectId,
                (int)x.Data,
                0)));

            foreach (var item in notFilled)
            {
                Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto? existedItem = result.Where(x => x.AggregateFieldId == item.GroupingObjectId).FirstOrDefault();

                if (existedItem != null)
                    existedItem.TotalIssues = (int)item.Data;
                else
                    result.Add(new Pelbefen.Web.DTO.Reports.ReportData.IssueQuestionnaireFilledRelatedToNotFilledReportDto
                    (
                        item.Field,
                        item.GroupingObjectId,
                        0,
                        (int)item.Data));
            }

            return result.OrderBy(x => x.AggregateField).ToList();
        }


        /// <summary>
        /// Splits each item that has assignees into one clone per assignee, each holding only that
        /// id, and drops the original. Items with a null or empty list pass through unchanged. For
        /// example, an issue with assignees [A, B] becomes two items, so later group counts count
        /// it once per assignee.
        /// </summary>
        private List<T> DistributeReportItemsForAssigneePersons<T>(IEnumerable<T> dataItems)
            where T : class, IssueDAORepository.IAssigneePersonItem
        {
            var distributedItems = new List<T>();
            foreach (var item in dataItems)
            {
                if (item.AssigneePersonIds?.Count > 0)
                {
                    foreach (var assigneePersonId in item.AssigneePersonIds)
                    {
                        var assigneeDataItem = (T)item.Clone();
                        assigneeDataItem.AssigneePersonIds = new List<Guid> { assigneePersonId };
                        distributedItems.Add(assigneeDataItem);
                    }
                    continue;
                }
                distributedItems.Add(item);
            }

            return distributedItems;
        }

        /// <summary>
        /// Property name on ServiceDeskReportDataItem that is read for an aggregate. Every date
        /// aggregate maps to CreatedDate, and an unknown aggregate maps to an empty name.
        /// </summary>
        private string GetGroupedFieldName(int aggregate)
        {
            // Vstupy po prvni urovni (po dnech, info od kdy - CREATED DATE...)
            switch (aggregate)
            {
                case (int)Aggregate.Day:
                case (int)Aggregate.Week:
                case (int)Aggregate.Month:
                case (int)Aggregate.Quarter:
                case (int)Aggregate.Year:
                    return "CreatedDate";
                case (int)Aggregate.Category:
                    return "IssueCategoryId";
                case (int)Aggregate.AssigneePerson:
                    return "AssigneePersonId";
                case (int)Aggregate.AssigneeGroup:
                    return "AssigneeGroupId";
                case (int)Aggregate.Priority:
                    return "IssuePriorityId";
                case (int)Aggregate.Impact:
                    return "IssueImpactId";
                case (int)Aggregate.Type:
                    return "IssueTypeId";
                case (int)Aggregate.ReporterCompany:
                    return "ReporterCompany";
                case (int)Aggregate.ReporterPerson:
                    return "ReporterPersonId";
                case (int)Aggregate.ConfigurationItem:
                    return "ConfigurationItemId";
                case (int)Aggregate.Asset:
                    return "AssetId";
                case (int)Aggregate.ReporterOrganization:
                    return "ReporterOrganizationId";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Chooses a name lookup by case-insensitive substring of the field name, and the first
        /// match wins. Any name containing "type" goes to the issue type lookup before every later
        /// check, and AssigneeGroup is tested before AssigneePerson. ReporterCompany, AuthorId and
        /// ReporterId all use the person lookup. No match returns an empty string.
        /// </summary>
        public async Task<string> AggregateTranslate(Guid id, string aggregate)
        {
            if (aggregate.Contains("type", StringComparison.OrdinalIgnoreCase))
                return await GetIssueType(id);

            if (aggregate.Contains("IssueCategoryId", StringComparison.OrdinalIgnoreCase))
                return await GetIssueCategoryName(id);

            if (aggregate.Contains("IssuePriorityId", StringComparison.OrdinalIgnoreCase))
                return await GetIssuePriorityName(id);

            if (aggregate.Contains("IssueImpactId", StringComparison.OrdinalIgnoreCase))
                return await GetIssueImpactName(id);

            if (aggregate.Contains("AssigneeGroup", StringComparison.OrdinalIgnoreCase))
                return await GetUserGroupName(id);

            if (aggregate.Contains("AssigneePerson", StringComparison.OrdinalIgnoreCase))
                return await GetPersonName(id);

            if (aggregate.Contains("ReporterCompany", StringComparison.OrdinalIgnoreCase))
                return await GetPersonName(id);

            if (aggregate.Contains("IssueStatusId", StringComparison.OrdinalIgnoreCase))
                return await GetStatusName(id);

            if (aggregate.Contains("IssueUrgencyId", StringComparison.OrdinalIgnoreCase))
                return await GetUrgencyName(id);

            if (aggregate.Contains("AuthorId", StringComparison.OrdinalIgnoreCase))
                return await GetPersonName(id);

            if (aggregate.Contains("ReporterId", StringComparison.OrdinalIgnoreCase))
                return await GetPersonName(id);

            if (aggregate.Contains("ReporterOrganizationId", StringComparison.OrdinalIgnoreCase))
                return await GetOrganizationName(id);

            if (aggregate.Contains("CommunicationChannelId", StringComparison.OrdinalIgnoreCase))
                return await GetCommunicationChannelName(id);

            if (aggregate.Contains("ReporterOrganizationalStructureId", StringComparison.OrdinalIgnoreCase))
                return await GetOrganizationalStructureName(id);

            // Returns the first segment of the category's backslash-separated full path, so
            // segments Hardware and Printers give Hardware; a null path yields null.
            if (aggregate.Contains("RootCategoryId", StringComparison.OrdinalIgnoreCase))
            {
                string fullPath = await GetIssueCategoryFullPathName(id);
                return fullPath?.Split("\\", StringSplitOptions.None).FirstOrDefault();
            }

            return string.Empty;
        }

        /// <summary>
        /// Id text for the aggregate taken from one item: the Guid as text for id fields, the raw
        /// text for ReporterCompany, and period text for dates. An id aggregate whose id is null
        /// falls through the remaining checks and returns an empty string.
        /// </summary>
        private async Task<string> GetGroupedFieldIdentificationValue(IssueDAORepository.ServiceDeskReportDataItem item, int aggregate, string dateAggregateField = "")
        {
            if (aggregate == (int)Aggregate.Type)
            {
                if (item.IssueTypeId.HasValue)
                    return item.IssueTypeId.ToString();
            }

            if (aggregate == (int)Aggregate.Category)
            {
                if (item.IssueCategoryId.HasValue)
                    return item.IssueCategoryId.ToString();
            }

            if (aggregate == (int)Aggregate.Priority)
            {
                if (item.IssuePriorityId.HasValue)
                    return item.IssuePriorityId.ToString();
            }

            if (aggregate == (int)Aggregate.Impact)
            {
                if (item.IssueImpactId.HasValue)
                    return item.IssueImpactId.ToString();
            }

            if (aggregate == (int)Aggregate.AssigneeGroup)
            {
                if (item.AssigneeGroupId.HasValue)
                    return item.AssigneeGroupId.ToString();
            }

            if (aggregate == (int)Aggregate.AssigneePerson)
            {
                if (item.AssigneePersonId.HasValue)
                    return item.AssigneePersonId.ToString();
            }

            if (aggregate == (int)Aggregate.ReporterCompany)
            {
                return item.ReporterCompany;
            }

            // Datum
            if (IsDateAggregate(aggregate))
            {
                // Only "CreatedDate" selects the created date; any other value, the empty default
                // included, reads ClosedDate, and a missing date gives "-".
                DateTime? date = dateAggregateField == "CreatedDate" ? item.CreatedDate : item.ClosedDate;

                if (aggregate == (int)Aggregate.Week)
                {
                    if (!date.HasValue)
                        return "-";

                    int week = System.Globalization.ISOWeek.GetWeekOfYear(date.Value);
                    int year = System.Globalization.ISOWeek.GetYear(date.Value);

                    return $"{year} W{week:00}";
                }

                if (aggregate == (int)Aggregate.Month)
                {
                    return date.HasValue ? date.Value.Date.ToString("yyyy.MM") : "-";
                }

                if (aggregate == (int)Aggregate.Quarter)
                {
                    return date.HasValue ? date.Value.Date.Year.ToString() + " Q" + ((date.Value.Date.Month + 2) / 3).ToString() : "-";
                }
                if (aggregate == (int)Aggregate.Year)
                {
                    return date.HasValue ? date.Value.Date.Year.ToString() : "-";
                }

                // day
                return date.HasValue ? date.Value.ToString("yyyy.MM.dd") : "-";
            }

            if (aggregate == (int)Aggregate.ReporterPerson)
            {
                if (item.ReporterPersonId.HasValue)
                    return item.ReporterPersonId.ToString();
            }

            if (aggregate == (int)Aggregate.ConfigurationItem)
            {
                if (item.ConfigurationItemId.HasValue)
                    return item.ConfigurationItemId.ToString();
            }

            if (aggregate == (int)Aggregate.Asset)
            {
                if (item.AssetId.HasValue)
                    return item.AssetId.ToString();
            }

            if (aggregate == (int)Aggregate.ReporterOrganization)
            {
                // No HasValue check here; a null nullable Guid turns into an empty string through
                // ToString.
                return item.ReporterOrganizationId.ToString();
            }

            return string.Empty;
        }


        /// <summary>
        /// Returns a selector that reads the named date field and turns it into period text, or "-"
        /// for null. The formats match the date labels used elsewhere, so keys and labels compare
        /// equal.
        /// </summary>
        private Func<IssueDAORepository.ServiceDeskReportDataItem, object> GetDateGroupFieldSelector(int aggregate, string field)
        {
            return x =>
            {
                DateTime? date = (DateTime?)GetObjectPropertyValue(x, field);
                switch (aggregate)
                {
                    case (int)Aggregate.Day:
                        return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM.dd");
                    case (int)Aggregate.Week:
                        if (!date.HasValue)
                            return "-";
                        int week = System.Globalization.ISOWeek.GetWeekOfYear(date.Value);
                        int year = System.Globalization.ISOWeek.GetYear(date.Value);

                        return $"{year} W{week:00}";
                    case (int)Aggregate.Month:
                        return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM");
                    case (int)Aggregate.Quarter:
                        return !date.HasValue ? "-" : date.Value.Date.Year.ToString() + " Q" + ((date.Value.Date.Month + 2) / 3).ToString();
                    case (int)Aggregate.Year:
                        return !date.HasValue ? "-" : date.Value.Date.Year.ToString();
                    default:
                        return !date.HasValue ? "-" : date.Value.Date.ToString("yyyy.MM.dd");
                }
            };
        }

        /// <summary>
        /// Count returns the number of items whatever metricItem holds. The other functions take
        /// each item's first attribute value as text and parse it as a double in the current
        /// culture. Items with no values or unparsable text are skipped. For example, "2", "4" and
        /// "x" give Sum 6, Avg 3, Min 2 and Max 4.
        /// </summary>
        internal static double CalculateAggregateValueByMetric(IEnumerable<IssueDAORepository.UserDefinedServiceDeskReportDataItem> items, AggregateFunctionType aggFunction, string metricItem)
        {
            double result = 0.0;
            if (aggFunction != AggregateFunctionType.Count)
            {
                // The parsed Guid is discarded. For non-count functions this only makes a
                // malformed or null metricItem throw before any item is read.
                _ = new Guid(metricItem);
            }

            if (aggFunction == AggregateFunctionType.Count)
            {
                return items.Count();
            }

            List<double> values = items
                .Where(x => x.AttributeValues != null && x.AttributeValues.Any())
                .Select(x => x.AttributeValues.FirstOrDefault()?.ToString() ?? "0")
                .Where(s => double.TryParse(s, out _))
                .Select(s => double.Parse(s))
                .ToList();

            switch (aggFunction)
            {
                case AggregateFunctionType.Sum:
                    // Each function checks the count first, so Average, Min and Max, which throw
                    // on an empty list, never see one; no parsable values give 0.
                    result = values.Count > 0 ? values.Sum() : 0.0;
                    break;
                case AggregateFunctionType.Avg:
                    result = values.Count > 0 ? values.Average() : 0.0;
                    break;
                case AggregateFunctionType.Min:
                    result = values.Count > 0 ? values.Min() : 0.0;
                    break;
                case AggregateFunctionType.Max:
                    result = values.Count > 0 ? values.Max() : 0.0;
                    break;
                case AggregateFunctionType.Count:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps multi-value field names from the chart definition to the list property names read
        /// by reflection; any other name passes through unchanged.
        /// </summary>
        internal static string FixUserDefinedReportFieldName(string categoryFieldName)
        {
            if (categoryFieldName == "CostCentersId")
                return "CostCenterIds";
            if (categoryFieldName == "AssigneePersonsId")
                return "AssigneePersonIds";
            if (categoryFieldName == "ConfigurationItemsId")
                return "ConfigurationItemIds";
            if (categoryFieldName == "AssetsId")
                return "AssetIds";
            if (categoryFieldName == "IssueSolutionsId")
                return "IssueSolutionIds";
            return categoryFieldName;
        }

        /// <summary>
        /// Pivots in-time rows: one row per group label (null becomes "") with a cell per
        /// lowercased subgroup. "Both" formats created/closed, so 5 and 2 give "5/2". A later item
        /// with the same group and lowercased subgroup overwrites the earlier cell. Columns are
        /// Group first, then the subgroups sorted; without subgroups the only data column is keyed
        /// "".
        /// </summary>
        private ReportDataDynamicDto BuildInTimeDynamic(List<IssuesReportInTimeDataDto> data, string valueField = "NumberOfNew")
        {
            var columns = new List<ReportColumnConfigDto>();
            var rows = new Dictionary<string, Dictionary<string, object>>();
            var subGroups = new HashSet<string>();

            foreach (var item in data)
            {
                string group = item.AggregateFieldData ?? "";
                string subGroup = item.SubAggregateFieldData?.ToLower() ?? "";

                if (!rows.ContainsKey(group))
                {
                    rows[group] = new Dictionary<string, object> { { "Group", group } };
                }

                object value = valueField switch
                {
                    "NumberOfClosed" => item.NumberOfClosed,
                    "Both" => $"{item.NumberOfNew}/{item.NumberOfClosed}",
                    _ => item.NumberOfNew
                };

                rows[group][subGroup] = value;
                subGroups.Add(subGroup);
            }

            // A null localizer yields a null title here, so the column falls back to the literal
            // text.
            LocalizedString groupTitle = stringLocalizer?.GetString("Group");
            columns.Add(new ReportColumnConfigDto
            {
                Field = "Group",
                Title = groupTitle != null ? groupTitle.Value : "Group"
            });

            foreach (string subGroup in subGroups.OrderBy(x => x))
            {
                columns.Add(new ReportColumnConfigDto { Field = subGroup, Title = subGroup });
            }

            return new ReportDataDynamicDto
            {
                Columns = columns,
                Data = rows.Values.ToList()
            };
        }

        /// <summary>
        /// Построение данных о производительности обработки заявки в разрезе аггрегата/под-аггерагата
        /// </summary>
        /// <param name="groups"></param>
        /// <param name="aggregate"></param>
        /// <param name="subAggregate"></param>
        /// <returns></returns>
        private async Task<List<IssueSLAPercentageDataDto>> BuildSLAPercentage(List<ReportGroupResult<IssueDAORepository.ServiceDeskReportSLADataItem>> groups, int aggregate, int? subAggregate)
        {
            var result = new List<IssueSLAPercentageDataDto>();

            // Для каждой группы строим данные
            foreach (ReportGroupResult<IssueDAORepository.ServiceDeskReportSLADataItem> group in groups)
            {
                // Group label from the key, or "" when the lookup returns null; the id is the
                // key's own text.
                var groupValue = await GetGroupedFieldValue(group.Key, aggregate, "") ?? "";
                var groupId = group.Key?.ToString() ?? "";

                // The group row uses the subgroups' items when there are any, deduplicated by
                // IssueId, so an issue split across assignee subgroups counts once in its group.
                var items = (
                    group.SubGroups?.Count > 0 ?
                     group.SubGroups.SelectMany(s => s.Items)
                     :
                     group.Items
                ).DistinctBy(x => x.IssueId)
                 .ToList();

                // The group row goes first with empty subgroup fields. Subgroup rows follow only
                // when a sub-aggregate was given, and they use the subgroup's items without
                // deduplication.
                BuildSLAGroupItemSummary(groupValue, groupId, "", "", items, ref result);

                //Sub groups
                if (group.SubGroups != null && subAggregate != null)
                {
                    foreach (var subGroup in group.SubGroups)
                    {
                        var subGroupValue = await GetGroupedFieldValue(subGroup.Key, subAggregate.Value, "") ?? "";
                        var subGroupId = subGroup.Key?.ToString() ?? "";

                        // Subgroup items are copied into a list; a null Items gives an empty list
                        // and so all-zero percentages.
                        var items2 = subGroup.Items?.ToList().Cast<IssueDAORepository.ServiceDeskReportSLADataItem>().ToList() ?? new List<IssueDAORepository.ServiceDeskReportSLADataItem>();
                        BuildSLAGroupItemSummary(groupValue, groupId, subGroupValue, subGroupId, items2, ref result);
                    }
                }
            }

            // Sorted by group label, then subgroup label; a group row's empty subgroup puts it
            // ahead of its own subgroup rows.
            var orderedResult = result.OrderBy(x => x.Group).ThenBy(x => x.SubGroup);

            return orderedResult.ToList();
        }

        /// <summary>
        /// OK and expired shares are computed separately over issues with a response SLA and over
        /// issues with a resolution SLA, and IssueCount counts issues with either. For example, 8
        /// issues with a response SLA, 2 of them expired, give 75 OK and 25 expired.
        /// </summary>
        private static void BuildSLAGroupItemSummary(string group, string groupId, string subGroup, string subGroupId, List<IssueDAORepository.ServiceDeskReportSLADataItem> items, ref List<IssueSLAPercentageDataDto> result)
        {
            var reportsWithSLAResponseTime = items.Count(x => x.HasSLAInResponse);
            var reportsWithSLAResponseTimeExpired = items.Count(x => x.HasSLAInResponse && x.SLAExpiredInResponse);
            var reportsWithSLAResolutionTime = items.Count(x => x.HasSLAInResolution);
            var reportsWithSLAResolutionTimeExpired = items.Count(x => x.HasSLAInResolution && x.SLAExpiredInResolution);

            //Добавляем элемент в регультат (percent)
            result.Add(new IssueSLAPercentageDataDto
            {
                Group = group,
                GroupObjectId = groupId,
                SubGroup = subGroup,
                SubGroupObjectId = subGroupId,
                IssueCount = items.Count(x => x.HasSLAInResponse || x.HasSLAInResolution),
                PercentOKInResponse = CalculatePercentage((reportsWithSLAResponseTime - reportsWithSLAResponseTimeExpired), reportsWithSLAResponseTime),
                PercentNOKInResponse = CalculatePercentage(reportsWithSLAResponseTimeExpired, reportsWithSLAResponseTime),
                PercentOKInResolution = CalculatePercentage((reportsWithSLAResolutionTime - reportsWithSLAResolutionTimeExpired), reportsWithSLAResolutionTime),
                PercentNOKInResolution = CalculatePercentage(reportsWithSLAResolutionTimeExpired, reportsWithSLAResolutionTime),
            });
        }

        /// <summary>
        /// A zero total gives 0 instead of dividing; otherwise the share is rounded to two places,
        /// so 1 of 3 gives 33.33.
        /// </summary>
        internal static double CalculatePercentage(int count, int total) => total == 0 ? 0.0 : Math.Round((count / (double)total) * 100.0, 2);

        /// <summary>
        /// Построение данных о производительности обработки заявки в разрезе аггрегата/под-аггерагата
        /// </summary>
        /// <param name="groupWithSubGroup"></param>
        /// <param name="aggregate"></param>
        /// <param name="subAggregate"></param>
        /// <returns></returns>
        private async Task<List<IssueSLAAverageTimeDataDto>> CalculateSLAAverageTime(List<ReportGroupResult<IssueDAORepository.ReportSLAAverageTimeItem>> groupWithSubGroup, int aggregate, int? subAggregate = null)
        {
            var result = new List<IssueSLAAverageTimeDataDto>();
            // Adds one row per group, with averages over all its items, then one per subgroup over
            // only that subgroup's items. Averages skip null times, treat an all-null or empty set
            // as 0, divide by 60 and round to two places.
            foreach (ReportGroupResult<IssueDAORepository.ReportSLAAverageTimeItem> group in groupWithSubGroup)
            {
                // Добавляем элемент в результат для aggregate
                result.Add(new IssueSLAAverageTimeDataDto()
                {
                    Group = await GetGroupedFieldValue(group.Key, aggregate, "") ?? "",
                    GroupObjectId = group.Key?.ToString() ?? "",
                    SubGroup = "",
                    AvgTimeInResponse = Math.Round((group.Items.Average(x => x.SLAResponseTime) ?? 0) / 60.0, 2),
                    AvgTimeInResolution = Math.Round((group.Items.Average(x => x.SLAResolutionTime) ?? 0) / 60.0, 2)
                });

                // Добавляем элемент в результат для aggregate+subAggregate
                if (group.SubGroups != null)
                {
                    foreach (ReportGroupResult<IssueDAORepository.ReportSLAAverageTimeItem> subGroup in group.SubGroups)
                    {
                        result.Add(new IssueSLAAverageTimeDataDto()
                        {
                            Group = await GetGroupedFieldValue(group.Key, aggregate, "") ?? "",
                            GroupObjectId = group.Key?.ToString() ?? "",
                            SubGroup = await GetGroupedFieldValue(subGroup.Key, subAggregate.Value, "") ?? "",
                            SubGroupObjectId = subGroup.Key?.ToString() ?? "",

                            // Расчет делаем по элементам subGroup, так как они тоже вошли и в group
                            AvgTimeInResponse = Math.Round((subGroup.Items.Average(x => x.SLAResponseTime) ?? 0) / 60.0, 2),
                            AvgTimeInResolution = Math.Round((subGroup.Items.Average(x => x.SLAResolutionTime) ?? 0) / 60.0, 2)
                        });

                    }


                }
            }

            // OrderBy is stable, so each group row stays ahead of its subgroup rows after sorting
            // by group label.
            return result
                .OrderBy(x => x.Group)
                .ToList();
        }
    }
}
