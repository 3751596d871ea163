/*
 * Builds the default definition of an asset management chart report: a pie chart that counts
 * assets grouped by asset type, with an asset management filter and a matching chart
 * configuration. The localized constructor points the filter's data source at the same category
 * field that the configuration uses. Initialize then awaits the filter's initialization and the
 * configuration's initialization in turn, which fill the attribute-based filter items and the
 * metric choices.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using System.Dynamic;
using Pelbefen.Shared;
using AutoMapper;

namespace Pelbefen.Web.Console.Models.Reports.CMDB
{
    public class AssetManagementChartReportDefinitionVM : ReportDefinitionVM
    {

        public AssetManagementChartReportDefinitionVM() { }

        /// <summary>
        /// Only the configuration is created here, and it has no localizers.
        /// </summary>
        public AssetManagementChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages)
        {
            this.Configuration = new AssetManagementChartConfigurationVM();
        }

        public AssetManagementChartReportDefinitionVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages)
        {
            this.Filter = new AssetManagementFilterVM(localizer , sharedlocalizer , key: "FilterAssetManagement");
            // TryAdd keeps any CategoryField route value that is already present; the value added
            // here matches the configuration's CategoryField below.
            Filter.DataSource.RouteData.TryAdd("CategoryField", "AssetTypeId");
            this.Module = ChartReportModule.AssetManagement;
            this.ChartType = ChartType.Pie;
            this.Configuration = new AssetManagementChartConfigurationVM(localizer, sharedlocalizer)
            {
                Field = "AssetTypeId",
                CategoryField = "AssetTypeId",
                Aggregate = "count",
                MetricsItem = "ASSET",
                Name = localizer["Asset type"].Value,
                Icon = "fa-user-chart",
                Text = "Licznik",
                Color = "#3f6ba1"
            };
        }

        public async Task Initialize(ApiContext apiContext, IMapper mapper)
        {
            await (Filter as AssetManagementFilterVM).Initialize(apiContext, mapper);
            await (Configuration as AssetManagementChartConfigurationVM).Initialize(apiContext);
        }
    }
}
