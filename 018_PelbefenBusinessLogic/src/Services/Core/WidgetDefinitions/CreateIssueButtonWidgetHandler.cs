/*
 * Serves the create-issue button widget. The prompt text, button text, colour and the issue type
 * the button is tied to are copied from the parameters into the data object, and validation
 * accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class CreateIssueButtonWidgetHandler : WidgetHandler<WidgetCreateIssueButtonParameters, WidgetCreateIssueButtonData>
    {
        public CreateIssueButtonWidgetHandler() : base("CreateIssueButtonWidget")
        {
        }

        protected override WidgetCreateIssueButtonData OnGetData(WidgetCreateIssueButtonParameters parameters)
        {
            // IssueTypeId is forwarded without checking that such an issue type exists.
            return new WidgetCreateIssueButtonData()
            {
                Text = parameters.Text,
                ButtonText = parameters.ButtonText,
                Color = parameters.Color,
                IssueTypeId = parameters.IssueTypeId
            };
        }

        protected override CommandResult OnValidateParameters(WidgetCreateIssueButtonParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
