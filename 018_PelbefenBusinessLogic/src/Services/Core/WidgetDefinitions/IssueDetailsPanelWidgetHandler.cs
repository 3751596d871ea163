/*
 * Serves the issue details panel widget by passing the chosen panel type through from parameters
 * to data; validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class IssueDetailsPanelWidgetHandler : WidgetHandler<WidgetIssueDetailsPanelParameters, WidgetIssueDetailsPanelData>
    {
        public IssueDetailsPanelWidgetHandler() : base("IssueDetailsPanelWidget")
        {
        }

        protected override WidgetIssueDetailsPanelData OnGetData(WidgetIssueDetailsPanelParameters parameters)
        {
            // Same mapping as the document details panel handler, copying PanelType only.
            return new WidgetIssueDetailsPanelData()
            {
                PanelType = parameters.PanelType,
            };
        }

        protected override CommandResult OnValidateParameters(WidgetIssueDetailsPanelParameters parameters)
        {
            // Returns OK without inspecting PanelType.
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
