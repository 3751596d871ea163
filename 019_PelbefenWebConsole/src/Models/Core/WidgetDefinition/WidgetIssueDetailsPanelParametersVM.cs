/*
 * Base for issue details panel parameters; PanelType tells which panel the settings configure.
 */
using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetIssueDetailsPanelParametersVM : WidgetParametersVM
    {
        public IssuePanelType PanelType { get; set; }
    }
}
