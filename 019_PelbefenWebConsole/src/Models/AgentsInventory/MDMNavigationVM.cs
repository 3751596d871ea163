/*
 * Builds the mobile device management navigation tiles. A user with
 * FullAccessToMobileDeviceManagement gets eight tiles, each with an icon class, the same RGB
 * color, an upper-cased localized label, a controller and action name, and sometimes route data.
 * Any other user gets an empty list, never null.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.AgentsInventory
{
    public class MDMNavigationVM
    {
        /// <summary>
        /// Unlike the agent automation model, this has a public setter, so callers can replace the
        /// list after construction.
        /// </summary>
        public List<NavigationBlockVM> Blocks { get; set; } 

        public MDMNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {

            Blocks = new List<NavigationBlockVM>();
            // One permission gates all the tiles; there is no per-tile check.
            if (user.HasPermission(PermissionCode.FullAccessToMobileDeviceManagement))
            {
                // The object initializer sets each property directly, and each tile gets a new RGB
                // rather than a shared field.
                Blocks.Add(new NavigationBlockVM() { Icon = "fa fa-mobile-android-alt", IconColor = new RGB(185, 19, 105), Text = localizer["Devices"].Value.ToUpper(), ControllerName = "MobileAgents", ControllerActionName = "Index" });
                // The module route value passes ChartReportModule.MobileAgent along with the
                // Reports link.
                Blocks.Add(new NavigationBlockVM() { Icon = "fad fa-chart-bar", IconColor = new RGB(185, 19, 105), Text = localizer["Reports"].Value.ToUpper(), ControllerName = "Reports", ControllerActionName = "Index", RouteData = new { module = ChartReportModule.MobileAgent } });
                Blocks.Add(new NavigationBlockVM() { Icon = "fad fa-shield-check", IconColor = new RGB(185, 19, 105), Text = localizer["Policies"].Value.ToUpper(), ControllerName = "MobileDevicePolicies", ControllerActionName = "Index" });
                Blocks.Add(new NavigationBlockVM() { Icon = "fa fa-cog", IconColor = new RGB(185, 19, 105), Text = localizer["Profiles"].Value.ToUpper(), ControllerName = "MobileDeviceProfiles", ControllerActionName = "Index" });
                // Rules and Actions use different controllers but the same definitionType value,
                // MHModule.MobileDeviceManagement.
                Blocks.Add(new NavigationBlockVM() { Icon = "fad fa-project-diagram", IconColor = new RGB(185, 19, 105), Text = localizer["Rules"].Value.ToUpper(), ControllerName = "RuleDefinitions", ControllerActionName = "Index", RouteData = new { definitionType = MHModule.MobileDeviceManagement } });
                Blocks.Add(new NavigationBlockVM() { Icon = "far fa-location", IconColor = new RGB(185, 19, 105), Text = localizer["Actions"].Value.ToUpper(), ControllerName = "RuleActionDefinitions", ControllerActionName = "Index", RouteData = new { definitionType = MHModule.MobileDeviceManagement } });
                Blocks.Add(new NavigationBlockVM() { Icon = "fad fa-copy", IconColor = new RGB(185, 19, 105), Text = localizer["Backups"].Value.ToUpper(), ControllerName = "MobileDeviceBackups", ControllerActionName = "Index" });
                // Uses the same controller as Devices, reached through the Configuration action
                // instead of Index.
                Blocks.Add(new NavigationBlockVM() { Icon = "far fa-cogs", IconColor = new RGB(185, 19, 105), Text = localizer["Configuration"].Value.ToUpper(), ControllerName = "MobileAgents", ControllerActionName = "Configuration" });

            }
        }
    }
}
