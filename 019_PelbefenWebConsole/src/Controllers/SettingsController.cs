/*
 * Opens the settings landing page, whose navigation model is built from the user and localized
 * texts.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Settings;

namespace Pelbefen.Web.Console.Controllers;

public class SettingsController : Controller
{
  private readonly IStringLocalizer<SettingsController> _localizer;
  public SettingsController(IStringLocalizer<SettingsController> localizer)
  {
    _localizer = localizer;
  }

  public IActionResult Index()
  {
    // Users without any settings permission get Forbid instead of an empty navigation page.
    if (!User.HasAnySettingsPermission())
    {
      return Forbid();
    }

    return View(new SettingsNavigationVM(_localizer,User));
  }
}
