/*
 * Manages mobile device policies for the web console. It serves the policy grid, Kendo data-source
 * endpoints, create and edit dialogs, deletion, assignment to agents, an application picker and
 * cloning. Dialogs are returned as partial views, and their posts answer with JSON: either {
 * success = true } or a failure result from the base controller's helpers. Create and Edit follow
 * the same path: model-state check, password-parameter validation, serialising the parameters into
 * a command, the API call, copying API errors into ModelState, and finally a localized
 * notification. Before the form is re-rendered after any failure, the password quality options are
 * rebuilt with sharedLocalizer.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies;
using Pelbefen.Web.Console.Services;
using AutoMapper;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Commands;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy.Queries;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    [AuthorizePolice(PermissionCode.FullAccessToMobileDevicePolicies)]
    public class MobileDevicePoliciesController(
        ApiContext _apiContext,
        IStringLocalizer<MobileDevicePoliciesController> localizer, 
        IStringLocalizer<SharedResource> sharedLocalizer,
        NotificationService notificationService, IMapper mapper) : BaseHorizonController(_apiContext, notificationService, mapper, localizer)
    {
        /// <summary>
        /// InitializedGridReport must run before GridResult, because GridResult renders the grid
        /// model that InitializedGridReport prepared for the optional view definition.
        /// </summary>
        public async Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var model = new MobileDevicePolicyGridVM();
            await InitializedGridReport(model, viewDefinitionId);
            return await GridResult(model, viewDefinitionId);
        }

        #region Requests
        /// <summary>
        /// Kendo grid read endpoint. The client receives the controller's Request object, not the
        /// bound DataSourceRequest. Total comes from the API's paging metadata, so the grid counts
        /// pages against the server total rather than the length of Data.
        /// </summary>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var resp = await apiContext.MobileDevicePolicyClient.GetAllAsync(Request);
            var results = new List<MobileDevicePolicyVM>();
            resp.Content.ForEach(x => results.Add(new MobileDevicePolicyVM(x)));
            return Json(new DataSourceResult() { Data = results , Total = resp.Metadata.Paging.Total});
        }

        /// <summary>
        /// Same as All, but agentId is also passed to the client call.
        /// </summary>
        public async Task<JsonResult> AllForAgent([DataSourceRequest] DataSourceRequest request, Guid? agentId)
        {
            var resp = await apiContext.MobileDevicePolicyClient.GetAllAsync(Request,agentId);
            var results = new List<MobileDevicePolicyVM>();
            resp.Content.ForEach(x => results.Add(new MobileDevicePolicyVM(x)));
            return Json(new DataSourceResult() { Data = results, Total = resp.Metadata.Paging.Total });
        }
        public async Task<JsonResult> AllUniqueMobileDeviceApp([DataSourceRequest] DataSourceRequest request)
        {
            var resp = await apiContext.UniqueMobileDeviceApp.GetAllAsync(Request);
            // Kendo's ToDataSourceResult turns each returned DTO into a MobileDeviceAppVM for the
            // grid.
            var result = resp
                .ToDataSourceResult(dto => new MobileDeviceAppVM(dto));
            return Json(result);
        }
        
        #endregion

        /// <summary>
        /// First dialog step, where the user chooses which type of policy to create.
        /// </summary>
        public IActionResult SelectPolicyType()
        {
            return PartialView(new SelectMobileDevicePolicyTypeVM());
        }
        [HttpPost]
        public async Task<IActionResult> SelectPolicyType(SelectMobileDevicePolicyTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // An invalid post re-renders the dialog with a fresh, empty VM, so the previous
                // selection is not kept.
                return await JsonNotSucceedPartial("SelectPolicyType", new SelectMobileDevicePolicyTypeVM());
            }
            // The chosen type goes back to the client script as JSON, for it to open the next
            // step.
            return Json(new { success = true, model.SelectedPolicyType });
        }
        public IActionResult Create()
        {
            // sharedLocalizer is needed here so the password-quality choices are built with
            // localized text.
            var vm = new MobileDevicePolicyParamsVM(sharedLocalizer);
            return PartialView(vm);
        }
        [HttpPost]
        public async Task<IActionResult> Create(MobileDevicePolicyParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                
                // The password-quality list has to be rebuilt before the partial is rendered
                // again.
                model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                return await JsonNotSucceedCreatePartial(model);
            }
            // Validate applies password rules beyond data annotations. Each error string is used
            // as a localizer key. Because of the return inside the loop, the form is re-rendered
            // right after the first message is added.
            if (!model.PasswordPolicyParams.Validate(out var errors))
            {
                foreach (var error in errors)
                {
                    ModelState.AddModelError("", localizer[error].Value);
                    model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            try
            {

                // Parameters carries one value from GetSerializedParams instead of structured
                // fields.
                var command = new CreateMobileDevicePolicyCommand
                {
                    Name = model.Name,
                    Description = model.Description,
                    Parameters = model.GetSerializedParams()
                };

                var resp = await apiContext.MobileDevicePolicyClient.CreateAsync(command);
                // Create treats 201 Created as success. For any other status, ApplyModelErrors
                // moves the API's errors into ModelState so they show on the form.
                if (resp.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(resp);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message appears as a form-level error.
                ModelState.AddModelError("", ex.Message);
                model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                return await JsonNotSucceedCreatePartial(model);
            }
            // The name is put in with Replace on the localized template. For example, the name
            // "Field phones" gives "Added new policy named Field phones...".
            await Notify(localizer["Added new policy named {0}..."].Value.Replace("{0}", model.Name), Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Information);
            return Json(new { success = true });
        }

        public async Task<IActionResult> Edit(Guid id)
        {
            var resultObject = await apiContext.MobileDevicePolicyClient.GetAsync(id);
            // The VM is built from the stored policy. GetApplications then fills in the
            // application data through the API, which must happen before the partial renders.
            var model = new MobileDevicePolicyParamsVM(resultObject, sharedLocalizer);
            await model.ApplicationsPolicyParams.GetApplications(apiContext);
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> Edit(MobileDevicePolicyParamsVM model)
        {
            if (!ModelState.IsValid)
            {
                model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                return await JsonNotSucceedEditPartial(model);
            }
            if (!model.PasswordPolicyParams.Validate(out var errors))
            {
                foreach (var error in errors)
                {
                    ModelState.AddModelError("", localizer[error].Value);
                    model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                    return await JsonNotSucceedEditPartial(model);
                }
            }

            // The id comes from the posted form, so the edit dialog has to post it back.
            var id = model.Id.Value;
            ApiResponse resp = null;
            try
            {
                var command = new UpdateMobileDevicePolicyCommand
                {
                    Name = model.Name,
                    Description = model.Description,
                    Parameters = model.GetSerializedParams()
                };
                resp = await apiContext.MobileDevicePolicyClient.UpdateAsync(command, id);
                // Update expects 200 OK, unlike Create, which expects 201.
                if (resp.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(resp);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                model.PasswordPolicyParams.InitPasswordQualities(sharedLocalizer);
                return await JsonNotSucceedEditPartial(model);
            }
            await Notify(localizer["Updated policy named {0}..."].Value.Replace("{0}", model.Name), Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Information);
            return Json(new { success = true });
        }
        public async Task<IActionResult> Remove(Guid id)
        {
            // The client returns just the status code. Anything other than 204 is answered with
            // 400, without details.
            var response = await apiContext.MobileDevicePolicyClient.RemoveAsync(id);
            if (response != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }
        public IActionResult AssignToAgent(string agentIds)
             => PartialView("AssignToAgent", new SelectMobileDevicePolicyVM
             {
                 AgentIds = new List<string>(agentIds.Split(",")).Select(x => new Guid(x)).ToList()
             });
        [HttpPost]
        public async Task<IActionResult> AssignToAgent(SelectMobileDevicePolicyVM model)
        {
            if (!ModelState.IsValid)
            {
                // The AssignToAgent view is rendered to a string and sent back inside JSON, so the
                // client can replace the dialog content.
                var failHtml = await this.RenderViewAsync("AssignToAgent", model, true);
                return Json(new { success = false, html = failHtml });
            }

            try
            {
                // Each agent is assigned with its own API call, one after another. If a call
                // throws partway through, the assignments already made stay in place and the error
                // is shown in the dialog.
                foreach (var agentId in model.AgentIds)
                {
                    var command = new DTO.AgentsInventory.MobileAgents.MobileDevicePolicy.Commands.AssignMobileDevicePolicyToAgentCommand { AgentId = agentId, MobileDevicePolicyId = model.MobileDevicePolicyId };
                    var resp = await apiContext.MobileDevicePolicyClient.AssignToAgent(command);
                }

            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var failHtml = await this.RenderViewAsync("AssignToAgent", model, true);
                return Json(new { success = false, html = failHtml });
            }
            return Json(new { success = true });
        }
        public async Task<IActionResult> RemoveAgentAssignment(Guid agentId, Guid policyId)
        {
            // Same status handling as Remove: 204 gives NoContent, and anything else gives
            // BadRequest.
            var resp = await apiContext.MobileDevicePolicyClient.RemoveAgentAssignment(agentId, policyId);
            if(resp != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        public IActionResult SelectApplication()
        {
            var vm = new SelectApplicationVM { };
            return PartialView(vm);
        }
        [HttpPost]
        public async Task<IActionResult> SelectApplication(SelectApplicationVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial(nameof(SelectApplication), model);
            }
            // On a valid post, the whole selection is returned as JSON for the calling dialog to
            // use. Nothing is stored on the server.
            return Json(new { success = true, model = model });
        }

        [HttpPost]
        public async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        {
            // Cloning is handled by the base controller's ClonePostAction, which gets the policy
            // client and the id of the object to clone.
            return await ClonePostAction(new CloneBusinessObjectFormVM() { ClonedObjectId = id, ClonedObjectType = objectType }, apiContext.MobileDevicePolicyClient);
        }
    }
}
