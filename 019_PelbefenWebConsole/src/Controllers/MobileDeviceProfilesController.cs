/*
 * Serves the console pages for mobile device profiles: grid listing, choosing a type, creating,
 * editing, removing, and assigning profiles to agents. Every read and write goes through
 * apiContext.MobileDeviceProfileClient. Form views come back as partials, and post actions answer
 * with JSON that carries a success flag and, on failure, re-rendered markup. Create and edit work
 * the same way: an integer profile type from 0 to 6 picks a parameters view model, and that
 * model's GetSerializedParams output becomes the command's Parameters. The Wi-Fi type encrypts its
 * password with a class constant before serializing.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles;
using Pelbefen.Web.Console.Services;
using static Pelbefen.Utilities.Cryptography;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action in the class inherits this attribute with the full-access permission code for
    /// mobile device profiles.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.FullAccessToMobileDeviceProfiles)]
    public class MobileDeviceProfilesController : FileUploadController
    {
        /// <summary>
        /// The Wi-Fi password is encrypted with this key by AES128_Encrypt in both Create and Edit,
        /// so serialized Wi-Fi parameters hold data encrypted under this exact value.
        /// </summary>
        const string WiFi_PROFILE_CRYPTOGRAPHY_PASSWORD = @"<WIFI_PROFILE_ENCRYPTION_KEY>";
        /// <summary>
        /// Resolves the notification templates used after a successful create or update.
        /// </summary>
        private IStringLocalizer<MobileDeviceProfilesController> localizer;
        public MobileDeviceProfilesController(ApiContext _apiContext, IStringLocalizer<MobileDeviceProfilesController> localizer, NotificationService notificationService, AutoMapper.IMapper mapper) : base(_apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// Builds the grid page, optionally for a saved view definition. The grid is initialized
        /// before GridResult renders it.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var model = new MobileDeviceProfileGridVM();
            await InitializedGridReport(model, viewDefinitionId);
            return await GridResult(model,viewDefinitionId);
        }

        /// <summary>
        /// The incoming HttpRequest goes to the API client, so paging, sorting and filtering come
        /// from the request the grid sent. Total comes from the API's paging metadata rather than
        /// from the count of rows returned, which lets the grid show page counts for the full set.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var results = await apiContext.MobileDeviceProfileClient.GetAllAsync(Request);
            var result = new List<MobileDeviceProfileVM>();
            results.Content.ForEach(x => { result.Add(new MobileDeviceProfileVM(x)); });
            return Json(new DataSourceResult { Data = result, Total = results.Metadata.Paging.Total });
        }
        /// <summary>
        /// Same as All, but the API call also gets agentId. A null agentId is passed on unchanged.
        /// </summary>
        public async Task<JsonResult> AllForAgent([DataSourceRequest] DataSourceRequest request, Guid? agentId)
        {
            var results = await apiContext.MobileDeviceProfileClient.GetAllAsync(Request, agentId);
            var result = new List<MobileDeviceProfileVM>();
            results.Content.ForEach(x => { result.Add(new MobileDeviceProfileVM(x)); });
            return Json(new DataSourceResult { Data = result, Total = results.Metadata.Paging.Total });
        }
        /// <summary>
        /// Returns the empty type picker as a partial.
        /// </summary>
        public IActionResult SelectProfileType()
        {
            return PartialView(new SelectMobileDeviceProfileTypeVM());
        }

        [HttpPost]
        public async Task<IActionResult> SelectProfileType(SelectMobileDeviceProfileTypeVM model)
        {
            // On invalid input, the picker is re-rendered from a fresh, empty model, so the user's
            // choice is not kept.
            if (ModelState.IsValid == false)
            {

                return await JsonNotSucceedPartial("SelectProfileType",new SelectMobileDeviceProfileTypeVM() { });
            }
            // The chosen type number goes back to the caller and matches the integer that
            // Create(int profileType) switches on.
            return Json(new { success = true, selectedProfileType = model.SelectedProfileType });
        }

        /// <summary>
        /// Maps the type number to its parameters view model: 0 localization, 1 Wi-Fi, 2 kiosk, 3
        /// contacts, 4 work file, 5 work apps, 6 APN. Any other number leaves model null, and the
        /// partial view receives null.
        /// </summary>
        public IActionResult Create(int profileType)
        {
            BaseProfileParamsVM? model = null;
            switch (profileType)
            {
                case 0:
                    model = new LocalizationProfileParamsVM();
                    break;
                case 1:
                    model = new WiFiProfileParamsVM();
                    break;
                case 2:
                    // Types 2 to 5 need the user's draladex id; a user without one makes the
                    // null-forgiving Value access throw.
                    model = new KioskProfileParamsVM("MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 3:
                    model = new ContactsProfileParamsVM("MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 4:
                    model = new WorkFileProfileParamsVM("MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 5:
                    model = new WorkAppsProfileParamsVM("MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 6:
                    model = new APNProfileParamsVM();
                    break;
            }
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Create(BaseProfileParamsVM model)
        {
            if (ModelState.IsValid == false)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
      
            try
            {
                var command = new Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands.CreateMobileDeviceProfileCommand();
                command.Name = model.Name;
                command.Description = model.Description;
                // Casting through the enum and back keeps the number, so ProfileType 3 is sent as
                // 3.
                command.ProfileType = (int)(Shared.AgentsInventory.MobileDeviceProfileType)model.ProfileType;

                if (model.ProfileType == 0)
                {
                    command.Parameters = (model as LocalizationProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 1)
                {
                    (model as WiFiProfileParamsVM)!.Password = AES128_Encrypt((model as WiFiProfileParamsVM)!.Password!, WiFi_PROFILE_CRYPTOGRAPHY_PASSWORD);
                    // Serialization runs after the password is replaced, so the parameters carry
                    // only the encrypted password.
                    command.Parameters = (model as WiFiProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 2)
                {
                    command.Parameters = (model as KioskProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 3)
                {
                    command.Parameters = (model as ContactsProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 4)
                {
                    command.Parameters = (model as WorkFileProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 5)
                {
                    command.Parameters = (model as WorkAppsProfileParamsVM)!.GetSerializedParams();
                }
                else if (model.ProfileType == 6)
                {
                    command.Parameters = (model as APNProfileParamsVM)!.GetSerializedParams();
                }
                // Success for creation is the HTTP 201 Created status. Any other status first has
                // its errors copied into ModelState.
                var result = await apiContext.MobileDeviceProfileClient.CreateAsync(command);
                if (result.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(result);
                    if (ModelState.IsValid == false)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from a cast, encryption or the API call, is shown as a form-level
                // error on the re-rendered create partial.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            // The template is filled with Replace rather than string.Format. For example, the name
            // "Office" yields "Added new profile named Office...".
            await Notify(localizer["Added new profile named {0}..."].Value.Replace("{0}", model.Name));
            return Json(new { success = true });
        }

        /// <summary>
        /// Loads the stored profile and picks the edit model from its ProfileType, using the same 0
        /// to 6 mapping as Create. An unknown type again leaves model null.
        /// </summary>
        public async Task<IActionResult> Edit(Guid id)
        {
            var profile = await apiContext.MobileDeviceProfileClient.GetAsync(id);
            BaseProfileParamsVM? model = null;
            switch (profile.ProfileType)
            {
                case 0:
                    model = new LocalizationProfileParamsVM(profile);
                    break;
                case 1:
                    model = new WiFiProfileParamsVM(profile);
                    break;
                case 2:
                    model = new KioskProfileParamsVM(profile, "MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 3:
                    model = new ContactsProfileParamsVM(profile, "MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 4:
                    model = new WorkFileProfileParamsVM(profile, "MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 5:
                    model = new WorkAppsProfileParamsVM(profile, "MobileDeviceProfiles", User.GetDralaDexId()!.Value);
                    break;
                case 6:
                    model = new APNProfileParamsVM(profile);
                    break;
            }

            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(BaseProfileParamsVM model)
        {
            if (ModelState.IsValid == false)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            // This runs outside the try block, so a posted model with no Id throws here instead of
            // returning the edit partial.
            var id = model.Id!.Value;
            // Stays null unless one of the ProfileType branches below makes the update call.
            var result = default(Web.ApiClient.Client.ApiResponse);
            try
            {
                // The update command sets no profile type, so an edit cannot change a profile's
                // type.
                var command = new Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands.UpdateMobileDeviceProfileCommand();
                command.Name = model.Name;
                command.Description = model.Description;
              
                if (model.ProfileType == 0)
                {
                    command.Parameters = (model as LocalizationProfileParamsVM)!.GetSerializedParams();                    
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 1)
                {
                    (model as WiFiProfileParamsVM)!.Password = AES128_Encrypt((model as WiFiProfileParamsVM)!.Password!, WiFi_PROFILE_CRYPTOGRAPHY_PASSWORD);
                    // Edit encrypts whatever password the form posted, exactly as Create does,
                    // before serializing.
                    command.Parameters = (model as WiFiProfileParamsVM)!.GetSerializedParams();                    
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 2)
                {
                    command.Parameters = (model as KioskProfileParamsVM)!.GetSerializedParams();
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 3)
                {
                    command.Parameters = (model as ContactsProfileParamsVM)!.GetSerializedParams();
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 4)
                {
                    command.Parameters = (model as WorkFileProfileParamsVM)!.GetSerializedParams();
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 5)
                {
                    command.Parameters = (model as WorkAppsProfileParamsVM)!.GetSerializedParams();
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                else if (model.ProfileType == 6)
                {
                    command.Parameters = (model as APNProfileParamsVM)!.GetSerializedParams();
                    result = await apiContext.MobileDeviceProfileClient.UpdateAsync(command, id);
                }
                // Success for an update is HTTP 200 OK, while Create expects 201.
                if (result.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);
                    if (ModelState.IsValid == false)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated profile named {0}..."].Value.Replace("{0}", model.Name));
            return Json(new { success = true });
        }


        [HttpPost]
        public async Task<IActionResult> Remove(Guid id)
        {
            // RemoveAsync yields a bare status code. Only 204 No Content counts as success, and
            // any other code becomes a 400 for the caller.
            var response = await apiContext.MobileDeviceProfileClient.RemoveAsync(id);
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
        public IActionResult AssignToAgent(string agentIds)
        {
            // agentIds is a comma-separated list. For example, two GUIDs joined by a comma give
            // two entries, and each entry must parse as a Guid or the Guid constructor throws.
            var ids = new List<string>(agentIds.Split(","));
            return PartialView("AssignToAgent", new SelectMobileDeviceProfileVM() { AgentIds = ids.Select(x => new Guid(x)).ToList() });
        }

        [HttpPost]
        public async Task<IActionResult> AssignToAgent(SelectMobileDeviceProfileVM model)
        {
            if (ModelState.IsValid == false)
            {
                // The third argument to RenderViewAsync marks the view as a partial, so the client
                // gets fragment markup to swap in.
                var content = await this.RenderViewAsync("AssignToAgent", model, true);
                return Json(new { success = false, content });
            }
            try
            {
                // Assignments are sent one agent at a time. An exception stops the loop, and calls
                // already sent for earlier agents are not undone here.
                foreach (var agentId in model.AgentIds!)
                {
                    var command = new Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands.AssignMobileDeviceProfileToAgentCommand()
                    {
                        AgentId = agentId,
                        MobileDeviceProfileId = model.MobileDeviceProfileId
                    };
                    // The returned value is not checked, so only an exception marks an assignment
                    // as failed.
                    await apiContext.MobileDeviceProfileClient.AssignToAgent(command);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var content = await this.RenderViewAsync("AssignToAgent", model, true);
                return Json(new { success = false, content });
            }
            return Json(new { success = true });
        }
     
        [HttpPost]
        public async Task<IActionResult> RemoveAgentAssignment(Guid agentId,Guid profileId)
        {
            // Like Remove, only 204 No Content from the API counts as success, and any other
            // status becomes a 400.
            var response = await apiContext.MobileDeviceProfileClient.RemoveAgentAssignment(agentId,profileId);
            if (response != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
    }
}
