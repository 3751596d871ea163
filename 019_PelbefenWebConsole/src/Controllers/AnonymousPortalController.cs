/*
 * Serves the help-desk dashboard page for the anonymous default user. The class-level Authorize
 * attribute requires a signed-in caller, and Index also requires a service-desk permission. It
 * then asks the API for the dashboards registered under the HelpdeskAnonymousDefaultUser default
 * code and passes the first one's id to the view model.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Queries;
using Pelbefen.Web.DTO.Core.Dashboards;

namespace Pelbefen.Web.Console.Controllers
{    
    [Authorize]
    public class AnonymousPortalController : Controller
    {
        private ApiContext _apiContext;
        private IStringLocalizer<HelpDeskController> _localizer;

        public AnonymousPortalController(ApiContext apiContext, IStringLocalizer<HelpDeskController> localizer)
        {
            _apiContext = apiContext;
            _localizer = localizer;
        }

        // GET: AnonymousPortal
        [MarkedAsSecured(note: "This action is secured internally.")]
        public async Task<IActionResult> Index()
        {
            // A caller without any service-desk permission gets 403 before any API call is made.
            if (!User.HasAnyServiceDeskPermission())
            {
                return Forbid();
            }
            var dashboards = await _apiContext.DashboardClient.GetAllByDefaultCodeAsync(MHModule.HelpDesk, DashboardDefaultCode.HelpdeskAnonymousDefaultUser);
            var model = new ServiceDeskUserDashboardVM();
            // If no dashboard is returned, FirstOrDefault and ?. give the toolbar a null id
            // instead of throwing; if several are returned, only the first is used.
            model.Dashboard = new DashboardToolbarVM(dashboards.FirstOrDefault()?.Id, MHModule.HelpDesk);

            return View(model);
        }
    }
}
