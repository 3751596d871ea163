/*
 * Loads the mobile device management configuration from the API, shows it on a settings page and
 * saves edits back. The GET Index gets the configuration codes and the general settings in one
 * call and copies them into view models. The POST Index sends only the two general settings as an
 * update command, then redirects back to the GET page when the API answers OK.
 * ConfigurationCodesView gets the codes alone through a separate API call and maps the same six
 * fields.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Services;
using AutoMapper;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    [AuthorizePolice(PermissionCode.AccessToPreviewMobileDeviceAgentsList)]
    public class MobileDeviceConfigurationController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : BaseHorizonController(apiContext, notifficationService, mapper)
    {
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> Index()
        {
            // One call returns both sections, ConfigurationCodes and General, which are split into
            // separate view-model parts below.
            MDMConfigurationDto configuration = await apiContext.Configuration.GetMDMConfiguration();

            // Most DTO fields map to names ending in "Value", for example ApkUrl to ApkUrlValue.
            // WorkProfile and KME keep their names.
            var codesVM = new MobileAgentConfigurationCodesVM
            {
                ApkUrlValue = configuration.ConfigurationCodes.ApkUrl,
                StandardValue = configuration.ConfigurationCodes.Standard,
                WorkProfile = configuration.ConfigurationCodes.WorkProfile,
                DeviceOwnerValue = configuration.ConfigurationCodes.DeviceOwner,
                DeviceOwnerSimplifiedValue = configuration.ConfigurationCodes.DeviceOwnerSimplified,
                KME = configuration.ConfigurationCodes.KME
            };

            var vm = new MobileAgentConfigurationVM
            {
                ConfigurationCodes = codesVM
            };
            // General is set member by member rather than replaced, so MobileAgentConfigurationVM
            // must create its own General instance.
            vm.General.MobileAgentAutomaticUpdate = configuration.General.MobileAgentAutomaticUpdate;
            vm.General.MobileAgentCurrentVersionCode = configuration.General.MobileAgentCurrentVersionCode;
            return View(vm);
        }

        [HttpPost]
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> Index(MobileAgentConfigurationVM model)
        {
            // An invalid post re-renders the posted model as it is, without reloading anything
            // from the API.
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // Only the automatic-update flag and the current version code are sent. The
            // configuration codes cannot be changed through this form.
            var command = new UpdateMDMConfigurationCommand
            {
                MobileAgentAutomaticUpdate = model.General.MobileAgentAutomaticUpdate,
                MobileAgentCurrentVersionCode = model.General.MobileAgentCurrentVersionCode
            };
            var resp = await apiContext.Configuration.UpdateConfiguration(command);

            // Any status other than 200, including other 2xx codes, ends in a bare 500.
            if (resp.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Redirecting to the GET action means a browser refresh reloads the page instead
                // of posting the form again.
                return RedirectToAction("Index");
            }
            return StatusCode(500);
        }

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> ConfigurationCodesView()
        {
            // This separate endpoint returns only the codes, so the page does not need the full
            // configuration.
            var codesDTO = await apiContext.Configuration.GetMobileAgentConfigurationCodes();
            var codesVM = new MobileAgentConfigurationCodesVM
            {
                ApkUrlValue = codesDTO.ApkUrl,
                StandardValue = codesDTO.Standard,
                WorkProfile = codesDTO.WorkProfile,
                DeviceOwnerValue = codesDTO.DeviceOwner,
                DeviceOwnerSimplifiedValue= codesDTO.DeviceOwnerSimplified,
                KME = codesDTO.KME
            };
            return View(codesVM);
        }
    }
}
