/*
 * Defines the document chart report. Its localized constructor wires a document filter and a chart
 * configuration that defaults to a bar chart of document counts grouped by document type.
 * Initialize loads the API-backed data that both of them need.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.Document
{
    public class DocumentChartReportDefinitionVM : ReportDefinitionVM
    {
        public DocumentChartReportDefinitionVM() { }
        public DocumentChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages) {
            Configuration = new DocumentChartConfigurationVM();
		}
        
        public DocumentChartReportDefinitionVM(
            IStringLocalizer localizer,
            IStringLocalizer sharedlocalizer,
            List<LanguageCode> avalaibleLanguages):base(avalaibleLanguages) {
                this.Filter = new DocumentFilterVM(localizer,sharedlocalizer,false);
                // TryAdd keeps any CategoryField already in the route data; otherwise the value
                // matches the configuration's default category.
                Filter.DataSource.RouteData.TryAdd("CategoryField", "DocumentTypeId");
			    Module = ChartReportModule.CMDB;
				ChartType = ChartType.Bar;
                // Name reads the localizer without a null check, so this constructor needs a
                // non-null localizer.
                Configuration = new DocumentChartConfigurationVM(localizer,sharedlocalizer) { 
                Field = "DocumentTypeId",
                CategoryField = "DocumentTypeId",
                Aggregate = "count",
                MetricsItem = "Document",
                Name = localizer["Document type"].Value,
                Icon ="fa-user-chart",
                Text = "Licznik",
                Color = "#3f6ba1"
                };
            }
        
        public async Task Initialize(ApiContext apiContext) {
            // The casts expect the Document filter and configuration types that the localized
            // constructor assigns.
            await ((DocumentFilterVM)Filter).Initialize(apiContext);
            await ((DocumentChartConfigurationVM)Configuration).Initialize(apiContext);
        }
        
    }
}
