/*
 * Turns console requests about Android devices into device tasks and queues them through the API
 * client, one task for each selected agent. Most actions follow the same path: validate the posted
 * view model, serialize a task-specific JSON payload once, then call AndroidAction or
 * AndroidActionWithErrors for each agent id and push a success or error notification for each. The
 * Set...Params actions render the partial forms whose posts reach those action methods, so each
 * form and its action method share one view model and one permission code. The remaining members
 * list a device's tasks for a grid, assign a person to agents, download file resources and cancel
 * tasks that are still new.
 */
using AutoMapper;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Queries;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action here depends on members supplied through the base constructor: apiContext for
    /// the API clients, and Notify, JsonSucced and JsonNotSucceedPartial for replies to the
    /// browser.
    /// </summary>
    [Authorize]
    public class MobileDeviceTasksController : FileUploadController
    {
        /// <summary>
        /// Key handed to Utilities.Cryptography.AES128_Encrypt in AndroidResetPasswordAction; the
        /// password travels in the task payload only in encrypted form under this key.
        /// </summary>
        private const string RESET_PASSWORD_ACTION_CRYPTOGRAPHY_PASSWORD = @"<reset-password-encryption-key>";

        /// <summary>
        /// Shared localizer that the backup view models use to build their lists of backup types,
        /// both on first render and when a failed post is re-rendered.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public MobileDeviceTasksController(ApiContext _apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
            : base(_apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// Returns one device's tasks in the DataSourceResult shape a Kendo grid expects, wrapping
        /// each API item in a MobileAgentTaskVM.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? mobileDeviceId)
        {
            var apiResult = await apiContext.MobileDeviceTaskClient.GetAllAsync(Request, mobileDeviceId.Value);
            var result = new List<MobileAgentTaskVM>();
            // When the API returns no content the grid gets an empty list rather than null.
            apiResult.Content?.ForEach(x => result.Add(new MobileAgentTaskVM(x)));
            // The total comes from the API paging metadata and falls back to 0 when the metadata
            // or its paging block is absent.
            return Json(new DataSourceResult { Data = result, Total = apiResult.Metadata?.Paging?.Total ?? 0 });
        }

        /// <summary>
        /// Bulk actions that take a JSON array of agent ids in the body all share this shape: one
        /// task per agent, one notification per agent, and JsonSucced at the end even if some or
        /// all tasks failed, because failures are reported only through notifications.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidWipeAction)]
        public async Task<IActionResult> AndroidWipeAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                // A false status covers both a non-Created reply and any exception thrown by the
                // client; the loop goes on to the next agent either way.
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Wipe);
                if (status)
                    await Notify(@"Request to remotely wipe a device was sent to the server!");
                else
                    await Notify(@"Request to remotely wipe a device was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidScreenshotAction)]
        public async Task<IActionResult> AndroidScreenshotAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Screenshot);
                if (status)
                    await Notify(@"Request to take a screenshot was sent to the server!");
                else
                    await Notify(@"Request to take a screenshot was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidGetLogsAction)]
        public async Task<IActionResult> AndroidGetLogsAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.GetLogs);
                if (status)
                    await Notify(@"Request to get a agent logs was sent to the server!");
                else
                    await Notify(@"Request to get a agent logs was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Posts the notification form. On a validation failure the form partial is re-rendered
        /// with its errors instead of creating any tasks.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAndroidSendNotificationAction)]
        public async Task<IActionResult> AndroidAndroidSendNotificationAction(AndroidSendNotificationActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidSendNotificationActionParams", model);

            // The timestamp is set before serialization so that every agent receives the same UTC
            // post date in its payload.
            model.PostDate = DateTime.UtcNow;

            // Builds attachments by pairing ids and names by index, so the names list must be at
            // least as long as the ids list. If FileUpload or its id list is null, the lifted
            // comparison with null is false and the loop does not run.
            for (int i = 0; i < model.FileUpload?.FileResourceIds?.Count; i++)
                model.AttachmentList.Add(new AttachmentToSerialized()
                {
                    Id = model.FileUpload.FileResourceIds[i],
                    Name = model.FileUpload.FileResourceNames[i],
                });

            // The whole view model, attachments included, becomes the task parameters; it is
            // serialized once and the same string goes to every agent.
            var parameters = JsonConvert.SerializeObject(model);
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.SendNotification, parameters);
                if (status)
                    await Notify(@"Request to send a notification was sent to the server!");
                else
                    await Notify(@"Request to send a notification was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidScanFilesAction)]
        public async Task<IActionResult> AndroidScanFilesAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.ScanFiles);
                if (status)
                    await Notify(@"Request to scan files was sent to the server!");
                else
                    await Notify(@"Request to scan files was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Queues a backup task with the chosen backup types. The type list has to be rebuilt
        /// before re-rendering because it is not posted back with the form.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToMobileDeviceBackups)]
        public async Task<IActionResult> AndroidBackupAction(AndroidBackupActionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                model.UpdateAvailableBackupTypes(this.sharedLocalizer);
                return await JsonNotSucceedPartial(@"SetAndroidBackupActionParams", model);
            }

            var selectedBackupTypes = new List<int>();
            // The selected enum values are stored as integers, so the payload carries numbers such
            // as [1, 3] under SelectedBackupTypes.
            model.BackupTypes.ForEach(x => selectedBackupTypes.Add((int)x));
            var parameters = JsonConvert.SerializeObject(new { SelectedBackupTypes = selectedBackupTypes });
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Backup, parameters);
                if (status)
                    await Notify(@"Request to make backup was sent to the server!");
                else
                    await Notify(@"Request to make backup was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Queues a restore of one backup, identified by type, file id and date, on every selected
        /// agent.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRestoreBackupAction)]
        public async Task<IActionResult> AndroidRestoreBackupAction(AndroidRestoreBackupActionParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                model.UpdateAvailableBackupTypes(this.sharedLocalizer);
                return await JsonNotSucceedPartial(@"SetAndroidRestoreBackupActionParams", model);
            }

            // BackupDate is turned into text with ToString under the current culture, and a
            // missing date becomes an empty string, so the payload always has a string in that
            // field.
            var parameters = JsonConvert.SerializeObject(new
            {
                BackupType = model.BackupType,
                FileId = model.FileId,
                BackupDate = model.BackupDate?.ToString() ?? "",
            });
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.RestoreBackup, parameters);
                if (status)
                    await Notify(@"Request to restore backup was sent to the server!");
                else
                    await Notify(@"Request to restore backup was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidDeactivationAction)]
        public async Task<IActionResult> AndroidDeactivationAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Deactivation);
                if (status)
                    await Notify(@"Request to deactivation a device was sent to the server!");
                else
                    await Notify(@"Request to deactivation a device was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Assigns one policy to many agents. The policy is fetched once so that its type and name
        /// can go in the payload alongside its id.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAssignPolicyAction)]
        public async Task<IActionResult> AndroidAssignPolicyAction(AndroidAssignPolicyActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidAssignPolicyActionParams", model);

            // Value assumes the id is present, which the ModelState check above is relied on to
            // ensure.
            var policy = await apiContext.MobileDevicePolicyClient.GetAsync(model.MobileDevicePolicyId.Value);
            var parameters = JsonConvert.SerializeObject(new
            {
                PolicyId = model.MobileDevicePolicyId,
                PolicyType = policy.PolicyType,
                PolicyName = policy.Name,
            });
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.AssignPolicy, parameters);
                if (status)
                    await Notify(@"Request to assign a policy was sent to the server!");
                else
                    await Notify(@"Request to assign a policy was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Removes one policy from one agent, for calls made from a single device's view. The
        /// payload holds the policy id and name.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRemovePolicyAction)]
        public async Task<IActionResult> AndroidRemovePolicyAction(Guid agentId, Guid policyId)
        {
            var policy = await apiContext.MobileDevicePolicyClient.GetAsync(policyId);
            var parameters = JsonConvert.SerializeObject(new
            {
                PolicyId = policyId,
                PolicyName = policy.Name,
            });

            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.RemovePolicy, parameters);
            if (status)
                await Notify(@"Request to remove a policy was sent to the server!");
            else
                await Notify(@"Request to remove a policy was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);

            return JsonSucced();
        }

        /// <summary>
        /// Removes several policies from several agents, but only those policies the API reports as
        /// belonging to each agent.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRemovePolicyAction)]
        public async Task<IActionResult> AndroidRemovePoliciesAction(AndroidRemovePolicyActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidRemovePolicyActionParams", model);

            foreach (var agent in model.AgentIds)
            {
                // The policy list is fetched separately for each agent, so one agent's assignments
                // never decide what is removed from another.
                var result = await apiContext.MobileDevicePolicyClient.GetAllAsync(Request, agentId: agent);
                var policies = result.Content;
                // Selected ids that the agent does not have are skipped without a notification.
                // For example, selecting policies P1 and P2 for an agent that only has P2 produces
                // exactly one RemovePolicy task.
                foreach (var policyId in model.MobileDevicePolicyIds.Where(x => policies.Any(p => p.Id == x)))
                {
                    // Always finds a match because of the Any filter above; the lookup is there to
                    // read the policy's type and name.
                    var policy = policies.FirstOrDefault(x => x.Id == policyId);

                    var parameters = JsonConvert.SerializeObject(new
                    {
                        PolicyId = policyId,
                        PolicyType = policy.PolicyType,
                        PolicyName = policy.Name,
                    });

                    var status = await AndroidAction(agent, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.RemovePolicy, parameters);
                    if (status)
                        await Notify(@"Request to remove a policy was sent to the server!");
                    else
                        await Notify(@"Request to remove a policy was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
                }
            }

            return JsonSucced();
        }

        /// <summary>
        /// Assigns a profile. Unlike the other bulk actions it uses AndroidActionWithErrors, so the
        /// API's own messages reach the user instead of a generic failure text.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAssignProfileAction)]
        public async Task<IActionResult> AndroidAssignProfileAction(AndroidAssignProfileActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidAssignProfileActionParams", model);

            var profile = await apiContext.MobileDeviceProfileClient.GetAsync(model.MobileDeviceProfileId.Value);
            var parameters = JsonConvert.SerializeObject(new
            {
                ProfileId = model.MobileDeviceProfileId,
                ProfileType = profile.ProfileType,
                ProfileName = profile.Name,
            });
            foreach (var agentId in model.AgentIds)
            {
                // An empty list means the task was created; every message in a non-empty list is
                // shown as its own error notification.
                var errors = await AndroidActionWithErrors(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.AssignProfile, parameters);
                if (errors.Count > 0)
                {
                    foreach (var error in errors)
                    {
                        await Notify(error, Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
                    }
                    // Skips the success notification for this agent and moves on, so one agent's
                    // failure does not stop the others.
                    continue;
                }
                await Notify(@"Request to assign a profile was sent to the server!");
            }

            return JsonSucced();
        }

        /// <summary>
        /// Removes one profile from one agent, sending the profile's id, type and name looked up
        /// from the API.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRemoveProfileAction)]
        public async Task<IActionResult> AndroidRemoveProfileAction(Guid agentId, Guid profileId)
        {
            var profile = await apiContext.MobileDeviceProfileClient.GetAsync(profileId);
            var parameters = JsonConvert.SerializeObject(new
            {
                ProfileId = profileId,
                ProfileType = profile.ProfileType,
                ProfileName = profile.Name,
            });

            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.RemoveProfile, parameters);
            if (status)
                await Notify(@"Request to remove a profile was sent to the server!");
            else
                await Notify(@"Request to remove a profile was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);

            return JsonSucced();
        }

        /// <summary>
        /// Queues a password reset on the selected devices. The payload carries the encrypted new
        /// password together with a token from the server configuration.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidResetPasswordAction)]
        public async Task<IActionResult> AndroidResetPasswordAction(AndroidResetPasswordActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidResetPasswordActionParams", model);

            // The token is fetched once per request and shared by all agents in this batch.
            var tokenA = await apiContext.Configuration.GetAgentResetPasswordToken();
            // Encryption happens once, so every agent in the batch receives the same ciphertext.
            var parameters = JsonConvert.SerializeObject(new
            {
                Password = Utilities.Cryptography.AES128_Encrypt(model.Password, RESET_PASSWORD_ACTION_CRYPTOGRAPHY_PASSWORD),
                Token = tokenA,
            });
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.ResetPassword, parameters);
                if (status)
                    await Notify(@"Request to reset a device password was sent to the server!");
                else
                    await Notify(@"Request to reset a device password was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Enabling and uninstalling an app both look up the app record first, so the device
        /// receives its package name together with the id and display name.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidEnableAppAction)]
        public async Task<IActionResult> AndroidEnableAppAction(Guid agentId, Guid appId)
        {
            var app = await apiContext.UniqueMobileDeviceApp.GetAsync(appId);
            var parameters = JsonConvert.SerializeObject(new
            {
                Id = app.Id,
                Name = app.Name,
                PackageName = app.PackageName,
            });

            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.EnableApp, parameters);
            if (status)
                await Notify(@"Request to enable a application was sent to the server!");
            else
                await Notify(@"Request to enable a application was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);

            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidUninstallApp)]
        public async Task<IActionResult> AndroidUninstallApp(Guid agentId, Guid appId)
        {
            var app = await apiContext.UniqueMobileDeviceApp.GetAsync(appId);
            var parameters = JsonConvert.SerializeObject(new
            {
                Id = app.Id,
                Name = app.Name,
                PackageName = app.PackageName,
            });

            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Uninstall, parameters);
            if (status)
                await Notify(@"Request to uninstall a application was sent to the server!");
            else
                await Notify(@"Request to uninstall a application was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);

            return JsonSucced();
        }

        /// <summary>
        /// Queues installation of an uploaded app file; the payload names the file by id and file
        /// name.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidInstallAppAction)]
        public async Task<IActionResult> AndroidInstallAppAction(AndroidInstallAppActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidInstallAppActionParams", model);

            var parameters = JsonConvert.SerializeObject(new
            {
                AppFileId = model.AppFileId,
                AppFileName = model.AppFileName,
            });

            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.InstallApp, parameters);
                if (status)
                    await Notify(@"Request to install app was sent to the server!");
                else
                    await Notify(@"Request to install app was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRebootDeviceAction)]
        public async Task<IActionResult> AndroidRebootDeviceAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.Reboot);
                if (status)
                    await Notify(@"Request to reboot a device was sent to the server!");
                else
                    await Notify(@"Request to reboot a device was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Blocks devices, sending the messages for the main and lock screens, whether to lock, and
        /// a contact number.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidBlockDeviceAction)]
        public async Task<IActionResult> AndroidBlockDeviceAction(AndroidDeviceBlockActionParamsVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial(@"SetAndroidBlockDeviceActionParams", model);

            var parameters = JsonConvert.SerializeObject(new
            {
                MainScreenMessage = model.MainScreenMessage,
                LockScreenMessage = model.LockScreenMessage,
                ShouldLock = model.ShouldLock,
                ContactNumber = model.ContactNumber,
            });
            foreach (var agentId in model.AgentIds)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.BlockDevice, parameters);
                if (status)
                    await Notify(@"Request to device block was sent to the server!");
                else
                    await Notify(@"Request to device block was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidUnlockDeviceAction)]
        public async Task<IActionResult> AndroidUnlockDeviceAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.UnblockDevice);
                if (status)
                    await Notify(@"Request to unlock a device was sent to the server!");
                else
                    await Notify(@"Request to unlock a device was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// The three state toggles target a single agent and send a payload holding only the flag.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidSetBluetoothState)]
        public async Task<IActionResult> AndroidSetBluetoothState(Guid agentId, bool enabled)
        {
            // Newtonsoft keeps the anonymous property name as written, so this payload is
            // {"enabled":true} with a lowercase key, unlike the PascalCase keys used elsewhere in
            // this controller.
            var parameters = JsonConvert.SerializeObject(new { enabled });
            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.SetBluetoothState, parameters);
            if (status)
                await Notify(@"Request to set bluetooth state was sent to the server!");
            else
                await Notify(@"Request to set bluetooth state was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidSetWiFiState)]
        public async Task<IActionResult> AndroidSetWiFiState(Guid agentId, bool enabled)
        {
            var parameters = JsonConvert.SerializeObject(new { enabled });
            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.SetWifiState, parameters);
            if (status)
                await Notify(@"Request to set WiFi state was sent to the server!");
            else
                await Notify(@"Request to set WiFi state was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidSetLocationState)]
        public async Task<IActionResult> AndroidSetLocationState(Guid agentId, bool enabled)
        {
            var parameters = JsonConvert.SerializeObject(new { enabled });
            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.SetLocationState, parameters);
            if (status)
                await Notify(@"Request to set location state was sent to the server!");
            else
                await Notify(@"Request to set location state was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            return JsonSucced();
        }

        /// <summary>
        /// Asks each agent to check for an agent update; no parameters are sent.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidCheckForAgentUpdateAction)]
        public async Task<IActionResult> AndroidCheckForAgentUpdateAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.CheckForAgentUpdate);
                if (status)
                    await Notify(@"Request to check for agent update was sent to the server!");
                else
                    await Notify(@"Request to check for agent update was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Asks each agent to refresh its configuration; the task carries no parameters.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAndroidSendNotificationAction)]
        public async Task<IActionResult> AndroidUpdateConfigurationAction([FromBody] Guid[] agents)
        {
            foreach (var agentId in agents)
            {
                var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.UpdateConfiguration);
                if (status)
                    await Notify(@"Request to update configuration was sent to the server!");
                else
                    await Notify(@"Request to update configuration not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            }

            return JsonSucced();
        }

        /// <summary>
        /// Disables private mode on a single agent; there is no parameter payload.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidDisablePrivateModeAction)]
        public async Task<IActionResult> AndroidDisablePrivateModeAction(Guid agentId)
        {
            var status = await AndroidAction(agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType.DisablePrivateMode);
            if (status)
                await Notify(@"Request to disable private mode was sent to the server!");
            else
                await Notify(@"Request to disable private mode was not sent to the server!", Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Error);
            return JsonSucced();
        }

        /// <summary>
        /// Renders the person picker for agents given as a comma-separated id string. For example
        /// "a1,b2" yields two ids; an empty or malformed entry makes new Guid throw a
        /// FormatException before any view is rendered.
        /// </summary>
        [AuthorizePolice(ModulePermission.MDM)]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToMobileDeviceTaks)]
        public IActionResult AssignPerson(string agentIds)
        {
            return PartialView(nameof(AssignPerson), new SelectMobileAgentChildPersonVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        /// <summary>
        /// Posts the person picker and assigns the chosen person to each agent in turn.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(ModulePermission.MDM)]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToMobileDeviceTaks)]
        public async Task<IActionResult> AssignPerson(SelectMobileAgentChildPersonVM model)
        {
            if (!ModelState.IsValid)
            {
                // The partial is rendered to an HTML string so the client can swap the invalid
                // form back into its dialog.
                var htmlA = await this.RenderViewAsync(nameof(AssignPerson), model, true);
                return Json(new { success = false, html = htmlA });
            }

            try
            {
                // Assignments are sent one agent at a time; an exception stops the loop, and
                // agents handled before the failure keep their assignment.
                foreach (var agentId in model.AgentIds)
                {
                    var command = new AssignPersonToAgentCommand()
                    {
                        Id = agentId,
                        PersonId = model.PersonId.GetValueOrDefault(),
                    };

                    var result = await apiContext.AgentClient.AssignPerson(command);
                }
            }
            catch (Exception ex)
            {
                // The empty key attaches the exception text to the model as a whole rather than to
                // one field, so it shows in the form's summary.
                ModelState.AddModelError(@"", ex.Message);
                var htmlA = await this.RenderViewAsync(nameof(AssignPerson), model, true);
                return Json(new { success = false, html = htmlA });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Each Set...Params action parses the comma-separated agent ids into the matching view
        /// model and renders the form partial named after the action; the same parsing rules apply
        /// to empty or malformed ids.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAndroidSendNotificationAction)]
        public IActionResult SetAndroidSendNotificationActionParams(string agentIds)
        {
            // The notification model is built with a value taken from the current user; Value
            // requires that the user carries it.
            return PartialView(new AndroidSendNotificationActionParamsVM(User.GetDralaDexId().Value)
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.FullAccessToMobileDeviceBackups)]
        public IActionResult SetAndroidBackupActionParams(string agentIds)
        {
            // The backup forms receive the localizer so they can fill their lists of backup types.
            return PartialView(new AndroidBackupActionParamsVM(this.sharedLocalizer)
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRestoreBackupAction)]
        public IActionResult SetAndroidRestoreBackupActionParams(string agentIds)
        {
            return PartialView(new AndroidRestoreBackupActionParamsVM(this.sharedLocalizer)
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAssignPolicyAction)]
        public IActionResult SetAndroidAssignPolicyActionParams(string agentIds)
        {
            return PartialView(new AndroidAssignPolicyActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidRemovePolicyAction)]
        public IActionResult SetAndroidRemovePolicyActionParams(string agentIds)
        {
            return PartialView(new AndroidRemovePolicyActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidAssignProfileAction)]
        public IActionResult SetAndroidAssignProfileActionParams(string agentIds)
        {
            return PartialView(new AndroidAssignProfileActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidResetPasswordAction)]
        public IActionResult SetAndroidResetPasswordActionParams(string agentIds)
        {
            return PartialView(new AndroidResetPasswordActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidInstallAppAction)]
        public IActionResult SetAndroidInstallAppActionParams(string agentIds)
        {
            return PartialView(new AndroidInstallAppActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToAndroidBlockDeviceAction)]
        public IActionResult SetAndroidBlockDeviceActionParams(string agentIds)
        {
            return PartialView(new AndroidDeviceBlockActionParamsVM()
            {
                AgentIds = new List<Guid>(agentIds.Split(",").ToList().Select(x => new Guid(x))),
            });
        }

        /// <summary>
        /// Fetches the file resource record and hands it to the base DownloadFile overload together
        /// with the requested name.
        /// </summary>
        public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
        {
            var result = await this.apiContext.FileResources.GetAsync(id);
            return await DownloadFile(result, name);
        }

        /// <summary>
        /// Cancels a task only while it is still New; tasks in any other state are left alone and
        /// the reply reports success false.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(ModulePermission.MDM)]
        public async Task<IActionResult> CancelTask([FromBody] Guid taskId)
        {
            var task = await apiContext.MobileDeviceTaskClient.GetAsync(taskId);
            // Status is stored as an integer, so it is compared against the enum cast to int.
            if (task.Status == (int)Pelbefen.Shared.AgentsInventory.MobileDeviceTaskStatus.New)
            {
                // set task to cancelled.
                var command = new UpdateMobileDeviceTaskCommand
                {
                    Id = taskId,
                    Status = (int)Pelbefen.Shared.AgentsInventory.MobileDeviceTaskStatus.CancelledByTheAdministrator
                };

                // The cancel writes CancelledByTheAdministrator through the same integer status
                // field; the reply reports success true once the update call returns without an
                // exception.
                var resultA = await this.apiContext.MobileDeviceTaskClient.UpdateAsync(command, taskId);
                return Json(new { success = true });
            }

            return Json(new { success = false });
        }

        /// <summary>
        /// Creates one task for one agent and reduces the outcome to a flag: true only when the API
        /// answers 201 Created. Null parameters mean the task type needs no payload.
        /// </summary>
        private async Task<bool> AndroidAction(Guid agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType taskType, string? parameters = null)
        {
            try
            {
                var command = new CreateMobileDeviceTaskCommand
                {
                    AgentId = agentId,
                    TaskType = (int)taskType,
                    Parameters = parameters,
                };

                var result = await this.apiContext.MobileDeviceTaskClient.CreateAsync(command);
                // Any other status, including other success codes such as 200, counts as failure.
                if (result.StatusCode != System.Net.HttpStatusCode.Created)
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same task creation as AndroidAction, but it returns the reasons for failure instead of a
        /// flag. An empty list means the API answered 201 Created.
        /// </summary>
        private async Task<List<string>> AndroidActionWithErrors(Guid agentId, Pelbefen.Shared.AgentsInventory.MobileDeviceTaskType taskType, string? parameters = null)
        {
            List<string> errors = new List<string>();
            try
            {
                var command = new CreateMobileDeviceTaskCommand
                {
                    AgentId = agentId,
                    TaskType = (int)taskType,
                    Parameters = parameters,
                };

                var result = await this.apiContext.MobileDeviceTaskClient.CreateAsync(command);
                if (result.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    // Messages are copied only when the reply carries metadata with a message
                    // list; a non-Created reply without them yields an empty list and so looks
                    // like success to the caller.
                    if (result.Metadata is not null && result.Metadata.Messages is not null)
                    {
                        foreach (var messages in result.Metadata.Messages)
                        {
                            errors.Add(messages.Message);
                        }
                    }
                    // The failed result is also passed to the inherited ApplyModelErrors alongside
                    // the collected messages.
                    ApplyModelErrors(result);
                }
            }
            catch (Exception ex)
            {
                // The exception's message becomes the single error for this agent, so callers
                // still see a non-empty list.
                errors.Add(ex.Message);
            }

            return errors;
        }
    }
}
