/*
 * Serves the admin pages for checklist item templates: a Kendo grid view with its JSON data,
 * partial create and edit forms, removal, and a form that adds a checklist item directly to an
 * issue. Every data call goes through the apiContext clients inherited from BaseHorizonController,
 * and the controller holds no state of its own. Form posts share one pattern. An invalid
 * ModelState returns the form partial through the JsonNotSucceed helpers. A non-success API status
 * is turned into model errors by ApplyModelErrors. Success is reported as JSON with success set to
 * true.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries;
using System.Net;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Every action requires an authenticated user. Most actions also name a PermissionCode through
    /// their own attribute, while All carries only this class-level one.
    /// </summary>
    [Authorize]
    public class IssueChecklistItemTemplatesController : BaseHorizonController
    {
        public IssueChecklistItemTemplatesController(ApiClient.ApiContext apiContext, NotificationService notificationService, IMapper mapper)
        : base(apiContext, notificationService, mapper)
        {
        }

        /// <summary>
        /// Gets the view in which all IssueChecklistItemTemplates are listed and managed.
        /// </summary>
        /// <param name="viewDefinitionId">Id of the CRUD View Definition (can be null)</param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueTemplateList)]
        public Task<IActionResult> Index(Guid? viewDefinitionId = null)
        {
            // The grid model starts empty, and a null viewDefinitionId is passed through unchanged
            // to GridResult.
            var model = new IssueChecklistItemTemplateGridVM();
            return GridResult(model, viewDefinitionId, null);
        }

        /// <summary>
        /// Gets all queried IssueChecklistItemTemplates in order to use it in Kendo UI and it's filtering, paging, sorting
        /// </summary>
        /// <param name="request">Kendo Request</param>
        /// <returns></returns>
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The controller's own Request is handed to the client, not the bound Kendo request
            // parameter. The returned result is then projected item by item into
            // IssueChecklistItemTemplateVM for the grid's JSON.
            var res = await apiContext.IssueChecklistItemTemplateClient.GetAllAsync(Request);
            return Json(res.ToDataSourceResult(x => new IssueChecklistItemTemplateVM(x)));
        }


        [AuthorizePolice(PermissionCode.PossibilityToAddIssueTemplate)]
        public IActionResult Create()
        {
            // Starts from a blank form model, which posts back to the overload below.
            var model = new IssueChecklistItemTemplateFormVM();
            return PartialView(model);
        }


        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueTemplate)]
        public async Task<IActionResult> Create(IssueChecklistItemTemplateFormVM model)
        {
            // Validation failures return the form partial through JsonNotSucceedCreatePartial
            // before any API call is made.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                // The command copies the colours from the model as posted, before the
                // transparent-value checks below run.
                var command = new CreateIssueChecklistItemTemplateCommand()
                {
                    Title = model.Title,
                    Description = model.Description,
                    BackgroundColor = model.BackgroundColor,
                    ForegroundColor = model.ForegroundColor
                };
                // Only the model's colour is cleared when it equals the transparent-white string,
                // so a form re-rendered after a failed call shows that colour as unset.
                if (model.BackgroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.BackgroundColor = null;
                }
                if (model.ForegroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.ForegroundColor = null;
                }
                var createResult = await apiContext.IssueChecklistItemTemplateClient.CreateAsync(command);
                // CreateAsync signals success with 201 Created. Any other status is mapped into
                // ModelState. If ApplyModelErrors adds no error, execution continues to the
                // success JSON.
                if (createResult.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(createResult);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // An exception becomes a form-level error under the empty key, so the re-rendered
                // partial shows its message.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            return Json(new { success = true });
        }


        /// <summary>
        /// Gets the Edit IssueChecklistItemTemplate page
        /// </summary>
        /// <param name="id">Id of IssueChecklistItemTemplate to edit</param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueTemplate)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Loads the stored template and fills the form model from it. The POST overload later
            // reads model.Id to address the update.
            var item = await apiContext.IssueChecklistItemTemplateClient.GetAsync(id);
            var model = new IssueChecklistItemTemplateFormVM(item);
            return PartialView(model);
        }


        /// <summary>
        /// Updates an IssueChecklistItemTemplate
        /// </summary>
        /// <param name="model">IssueChecklistItemTemplate to update</param>
        /// <returns></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueTemplate)]
        public async Task<IActionResult> Edit(IssueChecklistItemTemplateFormVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            try
            {
                var command = new UpdateIssueChecklistItemTemplateCommand()
                {
                    Title = model.Title,
                    Description = model.Description,
                    BackgroundColor = model.BackgroundColor,
                    ForegroundColor = model.ForegroundColor
                };
                if (model.BackgroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.BackgroundColor = null;
                }
                if (model.ForegroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.ForegroundColor = null;
                }

                // model.Id must be set. A null Id throws InvalidOperationException here, and the
                // catch block turns it into a form error.
                var createResult = await apiContext.IssueChecklistItemTemplateClient.UpdateAsync(command, model.Id!.Value);
                // Updates expect 200 OK rather than Created. Other statuses go through
                // ApplyModelErrors, as in Create.
                if (createResult.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    ApplyModelErrors(createResult);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }
            return Json(new { success = true });
        }

        /// <summary>
        /// Removes an issueChecklistItemTemplate
        /// </summary>
        /// <param name="id">Id of IssueChecklistItemTemplate</param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueTemplate)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var res = await apiContext.IssueChecklistItemTemplateClient.RemoveAsync(id);
            // Any status other than 204 NoContent, including other 2xx codes, is reported as a
            // bare 400 with no detail.
            if (res != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }


        [HttpGet]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.AccessToPreviewIssueTemplateList)]
        public IActionResult Assign()
        {
            // The shared partial is addressed by its absolute path, so its location does not
            // depend on this controller's name. No model is passed.
            return PartialView("~/Views/Partial/Issues/AssigningIssueChecklistItemTemplateView.cshtml");
        }


        [AuthorizePolice(PermissionCode.PossibilityToAddIssueTemplate)]
        public IActionResult AddIssueChecklistItem(Guid issueId)
        {
            // Prefills IssueId so the posted form carries the issue the new item belongs to.
            var model = new IssueChecklistItemTemplateFormVM() { IssueId = issueId };
            return PartialView(model);
        }


        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueTemplate)]
        public async Task<IActionResult> AddIssueChecklistItem(IssueChecklistItemTemplateFormVM model)
        {
            // IssueId is checked by hand. Recording this error makes the ModelState check below
            // fail, which guarantees that IssueId.Value can be read when the command is built.
            if (model.IssueId == null)
            {
                ModelState.AddModelError("IssueId", "IssueId is required.");
            }
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }
            try
            {
                // Unlike Create, this builds a checklist item for an existing issue, not a
                // template, and sends it through IssueChecklistItemClient.
                var command = new DTO.Core.IssueChecklistItem.Commands.AddIssueChecklistItemToIssueCommand()
                {
                    Title = model.Title,
                    Description = model.Description,
                    BackgroundColor = model.BackgroundColor,
                    ForegroundColor = model.ForegroundColor,
                    IssueId = model.IssueId.Value
                };
                if (model.BackgroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.BackgroundColor = null;
                }
                if (model.ForegroundColor == "rgba(255, 255, 255, 0)")
                {
                    model.ForegroundColor = null;
                }
                var createResult = await apiContext.IssueChecklistItemClient.AddNewToDoTaskToIssue(command);
                // As in Create, only 201 Created counts as success. Otherwise ModelState decides
                // whether the form comes back.
                if (createResult.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(createResult);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }
            return Json(new { success = true });
        }
    }
}
