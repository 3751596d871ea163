/*
 * Supplies the select-list options for configuring a work-log chart on issue reports. The
 * constructor stores the two localizers and starts the category, field and metric lists empty, and
 * the getters hand those lists back, while conditions and date aggregates are always empty.
 * Aggregates and sub-aggregates share one fixed set of time, work-log and organization groupings.
 * Every label falls back to its English text when the shared localizer is null, and FromJson
 * rebuilds an instance from JSON with Newtonsoft.Json.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    public class IssueWorkLogChartConfigurationVM : ChartConfigurationVM
    {
        private IStringLocalizer _localizer = null!;
        private IStringLocalizer _sharedlocalizer = null!;
        /// <summary>
        /// Returned as is by GetMetricsItems, GetCategoryFileds and GetFileds; only the constructor
        /// assigns these lists.
        /// </summary>
        List<SelectListItem> metricItemList = null!;
        List<SelectListItem> categoryFiledList = null!;
        List<SelectListItem> fieldList = null!;

        /// <summary>
        /// Parameterless form leaves the localizers null and starts the lists empty or with their
        /// fixed entries; it is the form used when deserializing in FromJson.
        /// </summary>
        public IssueWorkLogChartConfigurationVM() : this(null, null)
        {
        }

        public IssueWorkLogChartConfigurationVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
        {
            _localizer = localizer;
            _sharedlocalizer = sharedlocalizer;
            metricItemList = [];
            categoryFiledList = GetBaseCategoryFields();
            fieldList = GetBaseFields();
        }

        public void Initialize(ApiContext apiContext)
        {

        }

        private List<SelectListItem> GetBaseCategoryFields()
        {
            return [];
        }

        private List<SelectListItem> GetBaseFields()
        {
            return [];
        }

        public override IEnumerable<SelectListItem> GetCategoryFileds()
        {
            return categoryFiledList;
        }

        public override IEnumerable<SelectListItem> GetFileds()
        {
            return fieldList;
        }

        public override IEnumerable<SelectListItem> GetMetricsItems()
        {
            return metricItemList;
        }

        public override IEnumerable<SelectListItem> GetConditions()
        {
            return [];
        }

        public override IEnumerable<SelectListItem> GetDateAggregates()
        {
            return [];
        }

        public override IEnumerable<SelectListItem> GetAggregates()
        {
            // Builds a new list on each call. Each Value is the integer of an Aggregate enum
            // member as a string, and Text falls back to the English key when _sharedlocalizer is
            // null.
            return
            [
                new SelectListItem() { Text = _sharedlocalizer?["Day"].Value ?? "Day", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Day).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Week"].Value ?? "Week", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Week).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Month"].Value ?? "Month", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Month).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Quarter"].Value ?? "Quarter", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Quarter).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Year"].Value ?? "Year", Value = ((int)Pelbefen.Shared.Reports.Aggregate.Year).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Worklog type"].Value ?? "Worklog type", Value = ((int)Pelbefen.Shared.Reports.Aggregate.WorkLogType).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Person"].Value ?? "Person", Value = ((int)Pelbefen.Shared.Reports.Aggregate.WorkLogPerson).ToString() },
                new SelectListItem() { Text = _sharedlocalizer?["Reporter organization"].Value ?? "Reporter organization", Value = ((int)Pelbefen.Shared.Reports.Aggregate.ReporterOrganization).ToString() },
            ];
        }

        /// <summary>
        /// Offers the same groupings as GetAggregates, built as a fresh list.
        /// </summary>
        public override IEnumerable<SelectListItem> GetSubAggregates()
        {
            return GetAggregates();
        }

        /// <summary>
        /// Falls back to the enum name when the shared localizer is null. Labels are looked up as
        /// the enum name plus "_ReportConfig".
        /// </summary>
        public override IEnumerable<SelectListItem> GetUnitTypes()
        {
            return Enum.GetValues(typeof(EReportUnitType)).Cast<EReportUnitType>().Select(v => new SelectListItem { Text = _sharedlocalizer != null ? _sharedlocalizer[v.ToString() + "_ReportConfig"].Value : v.ToString(), Value = ((int)v).ToString() }).ToList();
        }

        public override void SetLocalizer(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// Values come from nameof on IssueWorkTimeDataDto, so they always match its WorkTime and
        /// WorkTimeToBilling property names.
        /// </summary>
        public override IEnumerable<SelectListItem> GetWorkLogColumns()
        {
            yield return new SelectListItem { Text = _sharedlocalizer?["Work time"].Value ?? "Work time", Value = nameof(Pelbefen.Web.DTO.Reports.ReportData.IssueWorkTimeDataDto.WorkTime) };
            yield return new SelectListItem { Text = _sharedlocalizer?["Work time to billing"].Value ?? "Work time to billing", Value = nameof(Pelbefen.Web.DTO.Reports.ReportData.IssueWorkTimeDataDto.WorkTimeToBilling) };
        }

        /// <summary>
        /// The returned object has null localizers, so its labels use the English and enum-name
        /// fallbacks; JSON "null" yields null.
        /// </summary>
        public override IChartConfiguration FromJson(string value)
        {
            return JsonConvert.DeserializeObject<IssueWorkLogChartConfigurationVM>(value);
        }
    }
}
