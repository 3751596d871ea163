/*
 * Builds the fixed set of six navigation tiles for agent automation. Each tile has an icon class,
 * the shared BlockColor, an upper-cased localized label, and a controller and action name.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.AgentInventory
{
    public class AgentAutomationNavigationVM
    {
        public List<NavigationBlockVM> Blocks { get; private set; }
        /// <summary>
        /// Field initializers run before the constructor body, so every tile below gets this color.
        /// </summary>
        RGB BlockColor = new RGB(185, 19, 105);
        public AgentAutomationNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            Blocks = new List<NavigationBlockVM>();
            // The localized Value is upper-cased with the current culture; when no translation
            // exists, IStringLocalizer returns the key itself, e.g. "DYNAMIC GROUPS".
            Blocks.Add(new NavigationBlockVM("far fa-computer", BlockColor, localizer["Dynamic groups"].Value.ToUpper(), "AgentConditionalGroup", "Index"));
            Blocks.Add(new NavigationBlockVM("far fa-location-crosshairs", BlockColor, localizer["Actions"].Value.ToUpper(), "AgentActionDefinition", "Index"));
            Blocks.Add(new NavigationBlockVM("far fa-chart-diagram", BlockColor, localizer["Task paths"].Value.ToUpper(), "AgentTaskPath", "Index"));
            Blocks.Add(new NavigationBlockVM("far fa-list-check", BlockColor, localizer["Task list"].Value.ToUpper(), "AgentTaskDefinition", "Index"));
            // This tile opens the same controller and action as the task list; only the type
            // route value sets policies apart.
            Blocks.Add(new NavigationBlockVM("far fa-shield-alt", BlockColor, localizer["Policy list"].Value.ToUpper(), "AgentTaskDefinition", "Index") { RouteData = new { type = AgentTaskDefinitionType.Policy } });
            // Tiles sit in Blocks in the order added, so reordering these lines reorders the list.
            Blocks.Add(new NavigationBlockVM("far fa-file-lines", BlockColor, localizer["Task logs"].Value.ToUpper(), "AgentTaskScheduledLog", "Index"));
        }
    }
}
