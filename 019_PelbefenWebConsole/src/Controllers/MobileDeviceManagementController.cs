/*
 * Serves the mobile device management dashboard page. Index checks the user's MDM permissions on
 * top of the class attribute and builds a toolbar model for the optional dashboard id.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Dashboards;

namespace Pelbefen.Web.Console.Controllers
{
    [AuthorizePolice(ModulePermission.MDM)]
    public class MobileDeviceManagementController : Controller
    {
        private readonly IStringLocalizer<MobileDeviceManagementController> _localizer;
        public MobileDeviceManagementController(IStringLocalizer<MobileDeviceManagementController> localizer)
        {
            _localizer = localizer;
        }
        public IActionResult Index(Guid? dashboardId)
        {
            // Users without any MDM permission get Forbid, even if they pass the attribute.
            if (!User.HasAnyMDMPermission())
            {
                return Forbid();
            }
            // A null dashboardId is passed through to DashboardToolbarVM unchanged.
            var model = new DashboardToolbarVM(dashboardId, MHModule.MobileDeviceManagement);
            return View(model);
        }
    }
}
