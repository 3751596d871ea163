/*
 * Shows the management navigation page, built from the localizer and the current user. Only users
 * with at least one user-management permission see it; everyone else gets a Forbid result.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Manage;

namespace Pelbefen.Web.Console.Controllers;

public class ManageController : Controller
{
    private readonly IStringLocalizer<ManageController> _localizer;

    public ManageController(IStringLocalizer<ManageController> localizer)
    {
        _localizer = localizer;
    }

    public IActionResult Index()
    {
        if (!User.HasAnyManageUsersPermission())
        {
            return Forbid();
        }

        var model = new ManageNavigationVM(_localizer, User);
        return View(model);
    }
}
