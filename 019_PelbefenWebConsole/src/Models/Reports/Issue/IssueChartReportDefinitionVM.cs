/*
 * Defines the issue chart report, which pairs an issue filter with an issue chart configuration.
 * The localized constructor sets column-chart defaults grouped by priority, and Initialize then
 * loads both parts from the API.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    public class IssueChartReportDefinitionVM : ReportDefinitionVM
    {
        public IssueChartReportDefinitionVM() : base() { }
        public IssueChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages)
        {
            // This constructor sets no Filter, module or chart type, only a configuration without
            // localizers.
            Configuration = new IssueChartConfigurationVM();
        }

        public IssueChartReportDefinitionVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer,List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages)
        {
            Filter = new IssueFilterVM(localizer, sharedlocalizer, false, false, "FilterIssue");
            // TryAdd leaves any existing CategoryField entry in place; the value matches the
            // configuration's CategoryField below.
            Filter.DataSource.RouteData.TryAdd("CategoryField", "IssuePriorityId");
            Module = ChartReportModule.Issues;
            ChartType = ChartType.Column;
            Configuration = new IssueChartConfigurationVM(localizer, sharedlocalizer) { Field = "IssuePriorityId", CategoryField = "IssuePriorityId", Aggregate = "count", MetricsItem = "Issue", Name = localizer["Priority"].Value, Icon = "fa-user-chart", Text = "Licznik", Color = "#3f6ba1" };
        }

        public async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            // The casts require the Filter and Configuration types that the localized constructor
            // sets; with other instances they throw.
            await ((IssueFilterVM)Filter).Initialize(apiContext, mapper);
            await ((IssueChartConfigurationVM)Configuration).Initialize(apiContext);
        }
    }
}
