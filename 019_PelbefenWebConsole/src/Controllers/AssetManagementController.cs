/*
 * Serves the asset management dashboard page and the mobile application configuration partial. The
 * class requires the asset management module, and each action adds its own check on top of that.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using System;

namespace Pelbefen.Web.Console.Controllers
{
	[AuthorizePolice(ModulePermission.AssetManagement)]
	public class AssetManagementController : Controller
	{
		private readonly IStringLocalizer<AssetManagementController> _localizer;
		public AssetManagementController(IStringLocalizer<AssetManagementController> localizer)
		{
			_localizer = localizer;
		}


		[MarkedAsSecured]
		public IActionResult Index(Guid? dashboardId)
		{
			// Even with module access, the user gets a Forbid result unless they hold at least one
			// asset management permission. A null dashboardId is passed on unchanged.
			if (!User.HasAnyAssetManagementPermission())
				return Forbid();

			return View(new DashboardToolbarVM(dashboardId, MHModule.AssetManagement));
		}


		[AuthorizePolice(PermissionCode.AccessToAssetConfigurationOthersMobileAplication)]
        public IActionResult GetMobileApplicationConfigurationView()
        {
            return PartialView("../MobileAgents/MobileAppConfigurationView");
        }
    }
}
