/*
 * Serves the console's mobile device management pages: a grid of Android agents, per-device
 * details, notification and file-scan listings, the MDM configuration screens, and the
 * configuration codes and tokens used to enroll devices. Each action fetches data through the
 * apiContext client handed to the base controller. It then maps the returned DTOs either into view
 * models for a view or partial view, or into DataSourceResult JSON for grids. Every action carries
 * a module policy attribute, all of them MDM except the mobile app code partial, which uses
 * Settings. Index and DownloadConfigurationFile add extra permission or license checks in their
 * bodies. Apart from the injected localizer and authorization service, no state is kept between
 * requests.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Core.SecurityToken;
using Pelbefen.Web.DTO.Core.SecurityToken.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using System.Net;
using System.Security.Cryptography;
using Kendo.Mvc.UI;
using System.Text;
using Microsoft.Extensions.Primitives;
using System.Net.Mime;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Commands;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Requires an authenticated user for every action, in addition to the per-action module
    /// policies.
    /// </summary>
    [Authorize]
    public class MobileAgentsController : BaseHorizonController
    {
        private readonly IStringLocalizer<MobileAgentsController> _localizer;
        /// <summary>
        /// Used only by DownloadConfigurationFile, to check module licenses for the current user.
        /// </summary>
        private IAuthorizationService authService;

        public MobileAgentsController(ApiContext apiContext, NotificationService notificationService, AutoMapper.IMapper mapper, IStringLocalizer<MobileAgentsController> localizer, IAuthorizationService authService)
              : base(apiContext, notificationService, mapper)
        {
            _localizer = localizer;
            this.authService = authService;
        }

        /// <summary>
        /// On top of the MDM policy, the body demands at least one of two permission codes.
        /// </summary>
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId)
        {
            // Return unauthorized if user has no access

            if (!User.HasPermission((PermissionCode)727) && !User.HasPermission((PermissionCode)680))
            {
                // Reached only when the user holds neither of the two permission codes.
                return Unauthorized();
            }

            // If report Id is not null, provide the report grid
            MobileAgentGridVM model = new MobileAgentGridVM();
            // In report mode the grid gets a name unique to the report, with hyphens turned into
            // underscores. For example, reportId 1a2b-3c becomes "ReportGridAgent1a2b_3c".
            if (reportId.HasValue)
            {
                model = new MobileAgentGridVM("ReportGridAgent" + reportId.ToString().Replace("-", "_"));
                await model.Initialize(apiContext, reportId);
            }
            // Runs for both the plain grid and the report grid, after the report-specific
            // initialization above.
            await InitializedGridReport(model, viewDefinitionId);
            // A view name is passed only in report mode; for the plain grid null is passed.
            return await this.GridResult(model, viewDefinitionId, reportId.HasValue ? "GridMobileAgent" : null);
        }

        #region Read all

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Forwards the current HTTP Request rather than the bound DataSourceRequest, so the
            // query sent to the API comes from the raw request.
            var response = await apiContext.AgentClient.GetAndroidAgentListQuery(Request);
            // The OS version gets an "Android " prefix, so "13" becomes "Android 13". The
            // organizational unit name is empty when no unit id is set. IsConnected is true only
            // when the device was last seen less than an hour ago: 59 minutes ago gives true, 61
            // minutes gives false.
            var dataSourceResult = response.ToDataSourceResult(x => new AndroidAgentVM
            {
                Id = x.Id,
                Name = x.Name,
                Model = x.Model,
                Vendor = x.Vendor,
                IMEINo = x.IMEINo,
                SerialNo = x.SerialNo,
                OperatingSystemVersion = "Android " + x.OperatingSystemVersion,
                AgentVersion = x.AgentVersion,
                LastSeenDate = x.LastSeenDate,
                CreatedDate = x.CreatedDate,
                UsedBy = x.UsedBy != null ? new PersonVM(x.UsedBy) : null,
                MobileDeviceActivationType = x.MobileDeviceActivationType,
                OrganizationalStructureName = (x.OrganizationalStructureId == null) ? "" : x.OrganizationalStructure.Name,
                IsConnected = (DateTime.Now - x.LastSeenDate).TotalHours < 1
            });

            return Json(dataSourceResult);
        }
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<JsonResult> AllNotifications([DataSourceRequest] DataSourceRequest request, Guid? id)
        {
            // Loads the notifications of one agent, identified by id.
            var response = await apiContext.AgentClient.GetMobileDeviceNotificationList(Request, id.Value);
            List<MobileDeviceNotificationVM> mobileDeviceNotificationVMs = new List<MobileDeviceNotificationVM>();
            response.Content.ForEach(x =>
            {
                mobileDeviceNotificationVMs.Add(new MobileDeviceNotificationVM(x));
            });
            // Total comes from the API's paging metadata, not from the list count, so the grid
            // pages over the server-side total.
            return Json(new DataSourceResult { Data = mobileDeviceNotificationVMs, Total = response.Metadata.Paging.Total });
        }

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<JsonResult> AllFiles([DataSourceRequest] DataSourceRequest request, Guid scanId, Guid? agentId, string searchPhrase)
        {
            // Asks for the file list of one scan, optionally narrowed to an agent and a search
            // phrase.
            var response = await apiContext.AgentClient.GetMobileDeviceFileScanList(Request, scanId, agentId, searchPhrase);
            // Only the first scan in the response is used; any further scans are ignored.
            var scan = response.Content.FirstOrDefault();

            var filesResult = new List<MobileDeviceFileVM>();
            // When the response holds no scan, the null-conditional leaves the list empty, while
            // Total still comes from the metadata.
            scan?.Files.ForEach(x =>
            {
                filesResult.Add(new MobileDeviceFileVM(x));
            });
            return Json(new DataSourceResult { Data = filesResult, Total = response.Metadata.Paging.Total });
        }

        #endregion

        #region Details section

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> Details(Guid id)
        {
            var detailsVM = new MobileDeviceDetailsVM();
            // Chains include options named for the user, last location, connectivity and battery
            // state, so that the single GetAsync call below returns them with the agent.
            var agentId = apiContext.AgentClient.WithUsedBy().WithLastMobileDeviceLocation().WithMobileDeviceConnectivity().WithMobileDeviceBatteryState();
            var agent = await agentId.GetAsync(id);
            detailsVM.Device = new MobileDeviceVM(agent);

            // Handle Hardware
            MobileAgentHardwareScanDto hardware = null;
            // The hardware scan is requested only when the agent records a last hardware scan; the
            // first result of that list is used.
            if (agent.LastScanHardwareId != null)
            {
                var hardwareResponse = await apiContext.ScanWindowsHardware.GetMobileAgentHardwareScanList(detailsVM.Device.LastScanHardwareId, id: detailsVM.Device.Id);
                hardware = hardwareResponse.FirstOrDefault();
            }

            // Handle Hardware SIM
            MobileAgentHardwareSIMScanDto hardwareSim = null;
            // Same pattern for the SIM scan: fetched only when the agent has a last SIM scan id.
            if (agent.LastScanMobileDeviceHardwareSIMId != null)
            {
                var hardwareSIMResponse =
                    await apiContext.ScanWindowsHardware.GetMobileAgentHardwareSIMScanList(
                        detailsVM.Device.LastScanHardwareSIMId, id: detailsVM.Device.Id);
                hardwareSim = hardwareSIMResponse.FirstOrDefault();
            }

            // The hardware section is built from whichever of the two scans was found, or from
            // both. When neither exists, Hardware stays unset.
            if (hardware != null && hardwareSim != null)
            {
                detailsVM.Hardware = new MobileDeviceHardware(hardware, hardwareSim);
            }
            else if (hardware != null)
            {
                detailsVM.Hardware = new MobileDeviceHardware(hardware);
            }
            else if (hardwareSim != null)
            {
                detailsVM.Hardware = new MobileDeviceHardware(hardwareSim);
            }

            if (agent.MobileDeviceConnectivity != null)
            {
                detailsVM.Connectivity = new MobileDeviceConnectivityVM(agent.MobileDeviceConnectivity);
            }

            // Fetched regardless of location, because its AnyLocalizationProfileAssigned flag
            // feeds the location section.
            var mobileAgentRelatedObjectsCount = await apiContext.MobileAgentClient.GetMobileAgentRelatedObjectsCount(id);

            if (agent.LastMobileDeviceLocation != null)
            {
                // The map flag is set only when there is a location to show.
                ViewBag.UseOpenStreetMap = true;
                detailsVM.Location = new MobileDeviceLocationDetailsVM(new MobileDeviceLocationVM(agent.LastMobileDeviceLocation), mobileAgentRelatedObjectsCount.AnyLocalizationProfileAssigned,
                    agent.IsInPrivateMode);
            }

            if (agent.LastMobileDeviceBatteryState != null)
            {
                detailsVM.BatteryState = new MobileDeviceBatteryState(agent.LastMobileDeviceBatteryState);
            }

            // Data transfer

            var dataTransferToday =
                await apiContext.MobileAgentClient.GetAggregatedMobileDeviceTransferData(id, TimePeriodEnum.Today);

            var dataTransferLastWeek =
                await apiContext.MobileAgentClient.GetAggregatedMobileDeviceTransferData(id,
                    TimePeriodEnum.PreviousWeek);

            var dataTransferTotal =
                await apiContext.MobileAgentClient.GetAggregatedMobileDeviceTransferData(id, TimePeriodEnum.All);

            detailsVM.DataTransfer =
                new MobileDeviceDataTransferVM(dataTransferToday, dataTransferLastWeek, dataTransferTotal);

            return View(detailsVM);
        }

        #endregion

        #region Configuration
        [AuthorizePolice(ModulePermission.MDM)]

        public async Task<IActionResult> Configuration()
        {
            // Reads both the configuration codes and the general settings in one call and copies
            // them into the form model.
            var result = await this.apiContext.Configuration.GetMDMConfiguration();
            var configurationCodes = new MobileAgentConfigurationCodesVM()
            {
                ApkUrlValue = result.ConfigurationCodes.ApkUrl,
                StandardValue = result.ConfigurationCodes.Standard,
                WorkProfile = result.ConfigurationCodes.WorkProfile,
                DeviceOwnerValue = result.ConfigurationCodes.DeviceOwner,
                DeviceOwnerSimplifiedValue = result.ConfigurationCodes.DeviceOwnerSimplified,
                KME = result.ConfigurationCodes.KME
            };
            var model = new MobileAgentConfigurationVM()
            {
                ConfigurationCodes = configurationCodes
            };
            model.General.MobileAgentAutomaticUpdate = result.General.MobileAgentAutomaticUpdate;
            model.General.MobileAgentCurrentVersionCode = result.General.MobileAgentCurrentVersionCode;
            return View(model);
        }

        [HttpPost]
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> Configuration(MobileAgentConfigurationVM model)
        {
            // On validation failure the form is shown again with the posted values.
            if (!ModelState.IsValid)
            {
                return View(model);
            }

            // Only the automatic update flag and the current version code are sent; the
            // configuration codes are not part of the update.
            var command = new UpdateMDMConfigurationCommand();
            command.MobileAgentAutomaticUpdate = model.General.MobileAgentAutomaticUpdate;
            command.MobileAgentCurrentVersionCode = model.General.MobileAgentCurrentVersionCode;
            var result = await this.apiContext.Configuration.UpdateConfiguration(command);

            // Success redirects to the GET action so that the page reloads with stored values. Any
            // other status gives a 500.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return RedirectToAction("Configuration");
            }

            return StatusCode(500);
        }
        [AuthorizePolice(ModulePermission.MDM)]

        public async Task<IActionResult> ConfigurationCodesView()
        {
            // Same field mapping as the GET Configuration action, but from the endpoint that
            // returns only the codes.
            var result = await this.apiContext.Configuration.GetMobileAgentConfigurationCodes();
            var model = new MobileAgentConfigurationCodesVM()
            {
                ApkUrlValue = result.ApkUrl,
                StandardValue = result.Standard,
                WorkProfile = result.WorkProfile,

                DeviceOwnerValue = result.DeviceOwner,
                DeviceOwnerSimplifiedValue = result.DeviceOwnerSimplified,
                KME = result.KME
            };
            return View(model);
        }
        [AuthorizePolice(ModulePermission.MDM)]

        public async Task<IActionResult> GetConfigurationCodePartial(int activationType, bool simplified)
        {
            // Get configuration code
            string response = await this.apiContext.Configuration.GetMobileAgentConfigurationCode(activationType, simplified);
            // The code string is passed unchanged as the partial view's model.
            string qrJson = response;

            // Return partial view with data
            return PartialView("~/Views/Partial/MobileAgents/AndroidConfigurationCode.cshtml", qrJson);
        }
        /// <summary>
        /// Guarded by the Settings policy instead of MDM, yet it renders the same partial view as
        /// the MDM code.
        /// </summary>
        [AuthorizePolice(ModulePermission.Settings)]

        public async Task<IActionResult> GetMobileAppConfigurationCodePartial()
        {
            // Get configuration code
            string response = await this.apiContext.Configuration.GetMobileAppConfigurationCode();
            string qrJson = response;

            // Return partial view with data
            return PartialView("~/Views/Partial/MobileAgents/AndroidConfigurationCode.cshtml", qrJson);
        }
        [AuthorizePolice(ModulePermission.MDM)]

        public async Task<IActionResult> DownloadConfigurationFile()
        {
            // Even past the MDM policy, the user must hold a license for MDM or AssetManagement;
            // otherwise the result is 401.
            if (!(await User.HasLicenseForModuleAsync(authService, ModulePermission.MDM) || await User.HasLicenseForModuleAsync(authService, ModulePermission.AssetManagement)))
            {
                return Unauthorized();
            }
            // Always uses activation type 0 in its non-simplified form.
            var payload = await this.apiContext.Configuration.GetMobileAgentConfigurationCode(0, false);
            // The code string is served as UTF-8 bytes from an in-memory stream.
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(payload));
            var cd = new ContentDisposition
            {
                FileName = "conf",
                Inline = false
            };

            var header = cd.ToString();
            // CR and LF are removed from the generated header value so that it stays on a single
            // header line.
            Response.Headers.Add("Content-Disposition", header.Replace("\n", "").Replace("\r", ""));
            // nosniff tells the browser to keep the declared text/plain type instead of guessing
            // one.
            Response.Headers.Add("X-Content-Type-Options", "nosniff");
            return File(stream, "text/plain");
        }

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> GenerateConfigurationToken()
        {
            // The upper bound is exclusive, giving 0 to 999999, and D6 pads to six digits, so 4217
            // becomes "004217".
            var randomToken = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
            try
            {
                // The token is stored on the server as an MDMSetup security token before it is
                // shown to the user.
                var createTokenCommand = new CreateSecurityTokenCommand
                {
                    Value = randomToken,
                    TokenType = SecurityTokenType.MDMSetup
                };
                var response = await this.apiContext.SecurityTokenClient.CreateAsync(createTokenCommand);
                // Only 201 Created counts as success. Any other status, or any exception, returns
                // "0", which cannot be mistaken for a six-digit token.
                if (response.StatusCode != HttpStatusCode.Created)
                    return Json("0");
            }
            catch
            {
                return Json("0");
            }
            return Json(randomToken);
        }

        #endregion

        #region Partial Views

        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> GetAndroidLocationPartialView(Guid agentId)
        {
            // Get agent details
            DTO.AgentsInventory.AgentDto agent = await apiContext.AgentClient.WithLastMobileDeviceLocation().GetAsync(agentId);

            // Get any profile assigned
            var mobileAgentRelatedObjectsCount = await apiContext.MobileAgentClient.GetMobileAgentRelatedObjectsCount(agentId);

            // Return partial view with data
            MobileDeviceLocationDetailsVM locationDetailsVM = new MobileDeviceLocationDetailsVM();
            // With a location, the full view model is built. Without one, only the
            // profile-assigned flag is passed.
            if (agent.LastMobileDeviceLocation != null)
            {
                locationDetailsVM =
                    new MobileDeviceLocationDetailsVM(
                        new MobileDeviceLocationVM(agent.LastMobileDeviceLocation),
                        mobileAgentRelatedObjectsCount.AnyLocalizationProfileAssigned,
                        agent.IsInPrivateMode);
            }
            else
            {
                locationDetailsVM =
                    new MobileDeviceLocationDetailsVM(mobileAgentRelatedObjectsCount.AnyLocalizationProfileAssigned);
            }

            return PartialView("../Partial/MobileAgents/AndroidLocationView", locationDetailsVM);

        }

        #endregion
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> GetConnectivityState(Guid agentId, int connectivityType)
        {
            // The body always reports IsValid true and carries the API result in Data.
            var hasAccess = await apiContext.MobileAgentClient.GetMobileAgentConnectivityState(agentId, connectivityType);
            return Json(new { IsValid = true, Data = hasAccess });

        }
    }
}
