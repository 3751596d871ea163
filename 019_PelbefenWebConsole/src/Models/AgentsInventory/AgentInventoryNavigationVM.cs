/*
 * Builds the navigation tiles for the desktop agents section from the user's claims. Each group of
 * tiles is added only if the user holds its permission, and all tiles share one color and
 * upper-cased localized titles.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.AgentsInventory
{
    /// <summary>
    /// Navigation tiles for the desktop agents inventory, built from the user's claims.
    /// </summary>
    public class AgentInventoryNavigationVM
    {
        public List<NavigationBlockVM> Blocks { get; set; }

        public AgentInventoryNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            // Blocks starts empty, so a user with none of the three permissions gets an empty
            // list, not null.
            Blocks = new List<NavigationBlockVM>();
            var color = new RGB(185, 19, 105);
            // The three checks are independent, and the order of the if blocks is the tile order.
            // A user holding all three gets seven tiles, with the four agent tiles first.
            if (user.HasPermission(PermissionCode.FullAccessToDesktopAgents))
            {
                // Each title is localized first and then upper-cased with ToUpper, which follows
                // the current culture.
                Blocks.Add(new NavigationBlockVM("fab fa-windows", color, localizer["Agents list"].Value.ToUpper(), "WindowsAgents", "Index"));
                Blocks.Add(new NavigationBlockVM("far fa-cogs", color, localizer["Agents configuration"].Value.ToUpper(), "AgentsInventoryConfiguration", "Index"));
                Blocks.Add(new NavigationBlockVM("fas fa-microchip", color, localizer["Hardware summary"].Value.ToUpper(), "ScanHardware", "Index"));
                Blocks.Add(new NavigationBlockVM("far fa-robot", color, localizer["Automation"].Value.ToUpper(), "AgentAutomation", "Index"));
            }
            if (user.HasPermission(PermissionCode.FullAccessToDesktopAgentsManagementReports))
            {
                // RouteData adds a route value, so the shared Reports controller receives the
                // DesktopAgents module.
                Blocks.Add(new NavigationBlockVM("fad fa-chart-bar", color, localizer["Reports"].Value.ToUpper(), "Reports", "Index") { RouteData = new { module = ChartReportModule.DesktopAgents } });
            }
            if (user.HasPermission(PermissionCode.FullAccessToDesktopAgentRules))
            {
                // Both rule tiles pass the same MHModule.DTM value as the definitionType route
                // value.
                Blocks.Add(new NavigationBlockVM("fad fa-project-diagram", color, localizer["Rules"].Value.ToUpper(), "RuleDefinitions", "Index") { RouteData = new { definitionType = MHModule.DTM } });
                Blocks.Add(new NavigationBlockVM("far fa-location", color, localizer["Actions"].Value.ToUpper(), "RuleActionDefinitions", "Index") { RouteData = new { definitionType = MHModule.DTM } });
            }
        }
    }
}
