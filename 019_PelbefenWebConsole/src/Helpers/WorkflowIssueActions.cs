using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// The ticket actions a workflow stage action can carry (WorkflowStageActionParameters.IssueAction),
/// as select items whose value is the stored code.
/// </summary>
public static class WorkflowIssueActions
{
    public static List<SelectListItem> GetItems(IHtmlLocalizer<SharedResource> localizer) => new()
    {
        new SelectListItem(localizer["Open new ticket"].Value, "0"),
        new SelectListItem(localizer["Clone as related ticket"].Value, "1"),
        new SelectListItem(localizer["Clone as unrelated ticket"].Value, "2"),
        new SelectListItem(localizer["Edit and close disabled"].Value, "3"),
        new SelectListItem(localizer["Knowledge base"].Value, "4"),
        new SelectListItem(localizer["Redirect"].Value, "5"),
    };
}
