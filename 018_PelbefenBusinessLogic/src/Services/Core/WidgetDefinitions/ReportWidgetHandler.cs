/*
 * Handles the "ReportWidget" type by passing the report id from the widget's settings straight
 * into its data; settings are accepted as long as they deserialize.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class ReportWidgetHandler : WidgetHandler<WidgetReportParameters, WidgetReportData>
    {
        public ReportWidgetHandler() : base ("ReportWidget")
        {
        }

        /// <summary>
        /// Only ReportId is carried over, and it is not looked up or checked, so an unknown id
        /// reaches the caller as is.
        /// </summary>
        protected override WidgetReportData? OnGetData(WidgetReportParameters parameters)
        {
            return new WidgetReportData()
            {
                ReportId = parameters.ReportId
            };
        }

        /// <summary>
        /// Always OK; the report id is not examined here.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetReportParameters parameters)
        {
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
