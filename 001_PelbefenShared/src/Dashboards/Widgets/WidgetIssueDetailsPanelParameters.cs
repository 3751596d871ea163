/*
 * Picks an issue panel type. The parameterless constructor leaves PanelType at the enum's default,
 * and the other constructor sets it directly.
 */
using Pelbefen.Shared.Common;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetIssueDetailsPanelParameters : WidgetParameters
    {
        public WidgetIssueDetailsPanelParameters(IssuePanelType panelType) : base()
        {
            PanelType = panelType;
        }
        public WidgetIssueDetailsPanelParameters() : base() { }

        public IssuePanelType PanelType { get; set; }

    }


}
