/*
 * Handles the console's landing and per-user settings requests. Index sends an authenticated user
 * to the first module, in a fixed priority order, for which they hold both the needed permission
 * and a module license. SetLanguage and SetDarkMode write preference cookies and redirect back to
 * a local URL, and SetLanguage also saves the language to the person's stored preferences. The
 * remaining actions render the error and not-found views and serve a robots.txt that blocks every
 * crawler.
 */
using Pelbefen.Web.Console.Helpers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models;

using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Core.Person;
using System.Text;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class HomeController : Controller
    {
        private readonly ApiContext apiContext;

        public HomeController(ApiContext apiContext)
        {
            this.apiContext = apiContext;
        }


        /// <summary>
        /// Each check tests the permission first, so the async license lookup runs only when the
        /// permission check passes (&amp;&amp; short-circuits); the first passing branch wins.
        /// </summary>
        public async Task<IActionResult> Index([FromServices] IAuthorizationService authService)
        {
            // Show welcome screen for one time only
            TempData["UserJustLoggedIn"] = true;

            // Anonymous users (e.g. from login portal) always go to AnonymousPortal
            if (User.IsAnonymousPortalUser())
                return RedirectToAction("Index", "AnonymousPortal");

            // Check ServiceDesk access
            if (User.HasAnyServiceDeskPermission() && await User.HasLicenseForModuleAsync(authService, ModulePermission.ServiceDesk))
                return RedirectToAction("Index", "HelpDesk");

            // Check Asset Management access
            if (User.HasPermission(PermissionCode.AccessToPreviewAssetViewList) && await User.HasLicenseForModuleAsync(authService, ModulePermission.AssetManagement))
                return RedirectToAction("", "AssetManagement");

            // Check CMDB access
            if (User.HasAnyCMDBPermission() && await User.HasLicenseForModuleAsync(authService, ModulePermission.CMDB))
                return RedirectToAction("Index", "CMDB");


            // Check Document Management
            if ((User.HasPermission(PermissionCode.FullAccessToHelpDesk) || User.HasPermission(PermissionCode.FullAccessToDocumentProtocols)) && await User.HasLicenseForModuleAsync(authService, ModulePermission.DocumentManagement))
                return RedirectToAction("Index", "ManageDocuments");


            // Check MDM access
            if (User.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList) && await User.HasLicenseForModuleAsync(authService, ModulePermission.MDM))
                return RedirectToAction("Index", "MobileDeviceManagement");

            // Check Inventory access
            if (User.HasPermission(PermissionCode.ClientFullAccessToPersonList))
            {
                // Users with this permission but no AssetManagement license do not return here and
                // go on to the non-agent or license fallbacks below.
                if (await User.HasLicenseForModuleAsync(authService, ModulePermission.AssetManagement))
                {
                    return RedirectToAction("", "Assets");
                }
            }

            // For non-agents, a license alone picks the target, with AssetManagement tried before
            // ServiceDesk and the MobileAgents codes view as the last resort.
            if (User.IsAgent() == false)
            {
                if (await User.HasLicenseForModuleAsync(authService, ModulePermission.AssetManagement))
                {
                    return RedirectToAction("Index", "Assets");
                }

                if (await User.HasLicenseForModuleAsync(authService, ModulePermission.ServiceDesk))
                {
                    return RedirectToAction("Index", "HelpDesk");
                }

                return RedirectToAction("ConfigurationCodesView", "MobileAgents");
            }
                // Agents who matched nothing above are sent to the license configuration page.
                return Redirect("/Configurations/License");
        }



        [AllowAnonymous]
        public async Task<IActionResult> SetLanguage(string culture, string returnUrl)
        {
            // The cookie is written for every caller, anonymous ones included.
            Response.Cookies.AppendPreferedLanguage(culture);

            // Only users with a person id also have the choice saved on the server.
            if (User.GetPersonId().HasValue)
            {
                var command = new UpdatePersonalPreferencesCommand { Id = User.GetId() };
                var prefLang = new PersonalPreferencesDto();

                // Matching is a case-insensitive substring test taken in a fixed order, so "en-US"
                // becomes "en-us", contains "en", and maps to EN_US.
                var data = culture.ToLower();

                if (data.Contains("pl"))
                {
                    prefLang.PreferedLanguage = LanguageCode.PL_PL;
                }

                else if (data.Contains("en"))
                {
                    prefLang.PreferedLanguage = LanguageCode.EN_US;
                }

                else if (data.Contains("de"))
                {
                    prefLang.PreferedLanguage = LanguageCode.DE_DE;
                }

                else if (data.Contains("es"))
                {
                    prefLang.PreferedLanguage = LanguageCode.ES_ES;
                }

                else if (data.Contains("fr"))
                {
                    prefLang.PreferedLanguage = LanguageCode.FR_FR;
                }

                else if (data.Contains("vi"))
                {
                    prefLang.PreferedLanguage = LanguageCode.VI_VN;
                }

                else if (data.Contains("nl"))
                {
                    prefLang.PreferedLanguage = LanguageCode.NL_NL;
                }
                else
                {
                    // Any culture that matches none of the listed codes is stored as PL_PL.
                    prefLang.PreferedLanguage = LanguageCode.PL_PL;
                }

                command.Preferences = prefLang;
                await apiContext.Persons.UpdatePersonalPreferencesAsync(command);
            }
            // LocalRedirect rejects a returnUrl that is not local by throwing, in place of
            // redirecting off-site.
            return LocalRedirect(returnUrl);
        }

        [AllowAnonymous]
        public async Task<IActionResult> SetDarkMode(bool enabled, string returnUrl)
        {
            Response.Cookies.AppendDarkMode(enabled);
            return LocalRedirect(returnUrl);
        }

        [AllowAnonymous]
        public async Task<IActionResult> Error()
        {
            // The feature is set only when the exception-handling middleware re-executes into this
            // action; on a direct request it is null and the view gets a null Error.
            var exceptionHandlerPathFeature = HttpContext.Features.Get<IExceptionHandlerPathFeature>();
            return View(new ErrorViewModel { Error = exceptionHandlerPathFeature?.Error });
        }

        /// <summary>
        /// Lacks AllowAnonymous, so the class-level Authorize applies here.
        /// </summary>
        public async Task<IActionResult> NotFound()
        {
            return View();
        }

        [AllowAnonymous]
        [Route("/robots.txt")]
        public ContentResult Robots()
        {
            var robots = new StringBuilder();

            // Disallows every path for all user agents.
            robots.AppendLine("User-agent: *");
            robots.AppendLine("Disallow: /");

            return Content(robots.ToString(), "text/plain", Encoding.UTF8);
        }

    }
}
