/*
 * Serves the client quick access widget, a panel of five entry points (issue, request, knowledge
 * base, reservation, change). Each entry has a text, a button text, a colour and an enabled flag,
 * and the panel also has a main text and a background image file name. Every value is copied
 * straight from the parameters into the data object, and validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class ClientQuickAccessWidgetHandler : WidgetHandler<WidgetClientQuickAccessParameters, WidgetClientQuickAccessData>
    {
        public ClientQuickAccessWidgetHandler() : base("ClientQuickAccessWidget")
        {
        }

        protected override WidgetClientQuickAccessData OnGetData(WidgetClientQuickAccessParameters parameters)
        {
            // This is a field-by-field copy, so a property added to both classes must also be
            // added here, or the data will carry its default value. Enabled flags are passed on as
            // given, so a disabled entry still has its texts and colour filled in.
            return new WidgetClientQuickAccessData()
            {
                MainText = parameters.MainText,
                IssueText = parameters.IssueText,
                IssueButtonText = parameters.IssueButtonText,
                IssueColor = parameters.IssueColor,
                RequestText = parameters.RequestText,
                RequestButtonText = parameters.RequestButtonText,
                RequestColor = parameters.RequestColor,
                IsRequestEnabled = parameters.IsRequestEnabled,
                IsIssueEnabled = parameters.IsIssueEnabled,
                KnowledgeBaseText = parameters.KnowledgeBaseText,
                KnowledgeBaseButtonText = parameters.KnowledgeBaseButtonText,
                KnowledgeBaseColor = parameters.KnowledgeBaseColor,
                IsKnowledgeBaseEnabled = parameters.IsKnowledgeBaseEnabled,
                ReservationText = parameters.ReservationText,
                ReservationButtonText = parameters.ReservationButtonText,
                ReservationColor = parameters.ReservationColor,
                IsReservationEnabled = parameters.IsReservationEnabled,
                ChangeText = parameters.ChangeText,
                ChangeButtonText = parameters.ChangeButtonText,
                ChangeColor = parameters.ChangeColor,
                IsChangeEnabled = parameters.IsChangeEnabled,
                BackgorundImageFileName = parameters.BackgorundImageFileName
            };
        }

        protected override CommandResult OnValidateParameters(WidgetClientQuickAccessParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
