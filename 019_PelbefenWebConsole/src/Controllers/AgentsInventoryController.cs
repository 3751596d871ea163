/*
 * Builds the agents inventory navigation page from the localizer and the signed-in user;
 * NonController keeps it out of MVC routing.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Controllers;

[NonController]
public class AgentsInventoryController : Controller
{
    private readonly IStringLocalizer<AgentsInventoryController> _localizer;

    public AgentsInventoryController(IStringLocalizer<AgentsInventoryController> localizer)
    {
        _localizer = localizer;
    }

    public IActionResult Index()
    {
        return View(new Models.AgentsInventory.AgentInventoryNavigationVM(_localizer, this.User));
    }
}
