/*
 * Serves the issue approval list widget: the data object is returned empty, ignoring the
 * parameters, and every parameter set passes validation.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class IssueApprovalListWidgetHandler : WidgetHandler<WidgetIssueApprovalListParameters, WidgetIssueApprovalListData>
    {
        public IssueApprovalListWidgetHandler() : base("IssueApprovalListWidget")
        {
        }

        protected override WidgetIssueApprovalListData OnGetData(WidgetIssueApprovalListParameters parameters)
        {
            return new WidgetIssueApprovalListData();
        }

        protected override CommandResult OnValidateParameters(WidgetIssueApprovalListParameters parameters)
        {
            // Each call builds a new OK result, and no field of the parameters is read.
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
