/*
 * Defines the issue worklog chart report. The localized constructor sets an issue worklog filter
 * under the "FilterIssueWorkLogs" key, the Issues module, a bar chart and an issue worklog chart
 * configuration. Initialize loads the filter's worklog-type data through the API and mapper, then
 * initializes the configuration.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.IssueWorkLogType;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Reports.Issue
{
    public class IssueWorkLogChartReportDefinitionVM : ReportDefinitionVM
    {
        public IssueWorkLogChartReportDefinitionVM() { }
        public IssueWorkLogChartReportDefinitionVM(List<LanguageCode> avalaibleLanguages) : base(avalaibleLanguages) {
            // Without localizers the configuration gets no translated labels, and this constructor
            // assigns no Filter.
            Configuration = new IssueWorkLogChartConfigurationVM();
		}
        
        public IssueWorkLogChartReportDefinitionVM(
            IStringLocalizer localizer,
            IStringLocalizer sharedlocalizer,
            List<LanguageCode> avalaibleLanguages
        ) : base(avalaibleLanguages) {
            Filter = new IssueWorkLogFilterVM(localizer,sharedlocalizer, "FilterIssueWorkLogs") { };
            Module = ChartReportModule.Issues; 
			BusinessObject = 0;
			ChartType = ChartType.Bar;
            Configuration = new IssueWorkLogChartConfigurationVM(localizer, sharedlocalizer);
        }
        
        /// <summary>
        /// The casts expect the IssueWorkLog filter and configuration types set by the localized
        /// constructor; the parameterless and language-only constructors do not assign that filter
        /// here.
        /// </summary>
        public async Task Initialize(ApiContext apiContext, IMapper mapper) {
            await ((IssueWorkLogFilterVM)Filter).Initialize(apiContext,mapper);
            ((IssueWorkLogChartConfigurationVM)Configuration).Initialize(apiContext);
        }
        
    }
}
