/*
 * Manages schedule definitions: a grid page, JSON lists, create and edit forms shown as partial
 * views, removal, and assigning or detaching schedules on CIs. The form posts share one pattern.
 * They rebuild the select lists, then check the model state. If it is invalid, or if the API call
 * throws, they render the form partial to a string and return JSON with success false and that
 * markup; otherwise they return success true. Create branches on whether CI ids came with the
 * form. With ids, it creates and assigns through one AssignScheduleCommand; without them, it only
 * creates. Every call goes through apiContext.ScheduleDefinition, and most actions are gated per
 * permission by AuthorizePolice.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.ScheduleDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Commands;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Core.ScheduleDefinition.Commands;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    public class ScheduleDefinitionsController : FileUploadController
    {
        /// <summary>
        /// Used by InitializeSelectList on every form model, for both the GET and the POST actions.
        /// </summary>
        private readonly IStringLocalizer<ScheduleDefinitionFormVM> taskSchedulerLocalizer;

        public ScheduleDefinitionsController(ApiContext apiContext, IStringLocalizer<ScheduleDefinitionFormVM> taskSchedulerLocalizer, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.taskSchedulerLocalizer = taskSchedulerLocalizer;
        }

        /// <summary>
        /// Hides the base Index with new and delegates to GridResult with an empty grid view model,
        /// passing viewDefinitionId through unchanged.
        /// </summary>
        [AuthorizePolice(Shared.PermissionCode.AccessToPreviewScheduleDefinitionList)]
        public new async Task<IActionResult> Index(Guid? viewDefinitionId = null)
        {
            return await base.GridResult(new ScheduleDefinitionGridVM(), viewDefinitionId);
        }

        [HttpPost]
        [MarkedAsNotSecured]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            var all = await apiContext.ScheduleDefinition.GetAllAsync();

            var viewModel = mapper.Map<List<ScheduleDefinitionVM>>(all);
            // Kendo's ToDataSourceResult applies the grid's paging, sorting and filtering in
            // memory to the full list fetched above.
            return Json(all.ToDataSourceResult(request));
        }

        [MarkedAsNotSecured]
        public async Task<List<ScheduleDefinitionVM>> GetAll()
        {
            // Returns the mapped view models as the action result, with no grid wrapping.
            var all = await apiContext.ScheduleDefinition.GetAllAsync();
            return mapper.Map<List<ScheduleDefinitionVM>>(all);
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddScheduleDefinition)]
        public IActionResult Create( List<Guid> ciIds, string? gridNameToRefresh, string? gridType)
        {
            // The CI ids and grid hints are put into the form so they come back with the POST and
            // decide which Create path runs.
            var model = new ScheduleDefinitionFormVM() { CIIds = ciIds, GridNameToRefresh = gridNameToRefresh, GridType = gridType};
            model.InitializeSelectList(taskSchedulerLocalizer);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddScheduleDefinition)]
        public async Task<IActionResult> Create(ScheduleDefinitionFormVM model)
        {
            // Rebuilt before the validity check, so the form re-rendered on failure still has its
            // dropdown options.
            model.InitializeSelectList(taskSchedulerLocalizer);
            if (!ModelState.IsValid)
            {
                // The partial is rendered to a string and returned inside JSON, so the client can
                // swap the form in place.
                var view = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { success = false, view });
            }
            try
            {
                var newCreatedTask = this.mapper.Map<CreateScheduleDefinitionCommand>(model.ScheduleDefinition);
                // Example: with two CI ids the command has ScheduleId null and the new schedule in
                // ScheduleToCreate, so creation and assignment happen in one API call. With null
                // or an empty list, only CreateAsync runs.
                if (model.CIIds != null && model.CIIds.Count > 0)
                {
                    var savingState = new AssignScheduleCommand()
                    {
                        CIIds = model.CIIds,
                        ScheduleId = null,
                        ScheduleToCreate = newCreatedTask
                    };
                    // Only an exception counts as failure on this path; the response is not
                    // inspected before success is returned.
                    var apiResponse = await apiContext.ScheduleDefinition.AssignScheduleToConfigurationItems(savingState);
                }
                else
                {
                    await apiContext.ScheduleDefinition.CreateAsync(newCreatedTask);
                    
                }
                
            }
            catch (Exception ex)
            {
                // The empty key makes this a model-level error, shown in the validation summary
                // rather than under a field.
                ModelState.AddModelError("", ex.Message);
                var view = await this.RenderViewAsync(nameof(Create), model, true);
                return Json(new { success = false, view });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditScheduleDefinition)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // The definition is fetched through the client returned by WithExcludedDates, then
            // mapped for the form.
            var task =  apiContext.ScheduleDefinition.WithExcludedDates();
            var taskResult = await task.GetAsync(id);
            var taskForView = mapper.Map<ScheduleDefinitionVM>(taskResult);
            var model = new ScheduleDefinitionFormVM() { ScheduleDefinition = taskForView };
            model.InitializeSelectList(taskSchedulerLocalizer);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToEditScheduleDefinition)]
        public async Task<IActionResult> Edit(ScheduleDefinitionFormVM model)
        {
            model.InitializeSelectList(taskSchedulerLocalizer);
            if (!ModelState.IsValid)
            {
                var view = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new { success = false, view });
            }
            try
            {
                var editedTask = this.mapper.Map<UpdateScheduleDefinitionCommand>(model.ScheduleDefinition);

                // The id used for the update comes from the mapped command, that is, from the
                // posted form.
                await apiContext.ScheduleDefinition.UpdateAsync(editedTask, editedTask.Id);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                var view = await this.RenderViewAsync(nameof(Edit), model, true);
                return Json(new { success = false, view });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveScheduleDefinition)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var result = await apiContext.ScheduleDefinition.RemoveAsync(id);
            // Only 204 counts as success; any other status, 200 included, yields 400.
            if (result != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [MarkedAsNotSecured]
        public async Task<List<ScheduleDefinitionDto>> GetAllScheduleAvailableToCI(List<Guid> ciIds)
        {
            // ForConfigurationItems is called only when at least one id is given; with an empty
            // list the lookup runs without it.
            if (ciIds.Count > 0)
                apiContext.ScheduleDefinition.ForConfigurationItems(ciIds);
            var schedules = await apiContext.ScheduleDefinition.GetAllScheduleAvailableToCIs();
            return schedules;

        }


        [MarkedAsNotSecured]
        public IActionResult SelectSchedule(List<Guid> ciIds, string gridNameToRefresh)
        {
            // The GET carries the CI ids and grid name into the AssignExistsSchedule partial, so
            // the POST gets them back.
            return PartialView("AssignExistsSchedule", new Models.Core.ScheduleDefinition.SelectScheduleVM() { CIIds = ciIds, GridNameToRefresh = gridNameToRefresh });
        }

        [HttpPost]
        [MarkedAsNotSecured]
        public async Task<IActionResult> SelectSchedule(Models.Core.ScheduleDefinition.SelectScheduleVM model)
        {
            if (!ModelState.IsValid)
                return await JsonNotSucceedPartial("AssignExistsSchedule", model);

            try
            {
                // Assigns an existing schedule: ScheduleId is set and ScheduleToCreate stays null,
                // the reverse of the Create path.
                var savingState = new AssignScheduleCommand()
                {
                    CIIds = model.CIIds,
                    ScheduleId = (Guid)model.ScheduleId,
                    ScheduleToCreate = null
                };
                var apiResponse = await apiContext.ScheduleDefinition.AssignScheduleToConfigurationItems(savingState);
                // A non-200 status copies the API errors into ModelState. If that adds none, the
                // action falls through and still returns success.
                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    base.ApplyModelErrors(apiResponse);
                    if (!ModelState.IsValid)
                        return await JsonNotSucceedPartial("AssignExistsSchedule", model);
                }
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("AssignExistsSchedule", model);
            }

            return JsonSucced();
        }

        [HttpPost]
        [MarkedAsNotSecured(riskLevel: SecurityRisk.Medium)]
        public async Task<IActionResult> DetachScheduleDefinitionFromCI(Guid scheduleId, Guid ciId)
        {
           

            var result = new CommandResult();
            try
            {
                var savingState = new DetachScheduleDefinitionFromCICommand()
                    {
                    ConfigurationItemId = ciId,
                    ScheduleId = scheduleId
                };
                var apiResponse = await apiContext.ScheduleDefinition.DetachScheduleDefinitionFromConfigurationItems(savingState);
                // Outcomes: 200, or a non-200 that adds no model errors, returns success JSON. A
                // non-200 that adds errors sends an error notification and returns 403. An
                // exception returns 204.
                if (apiResponse.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    base.ApplyModelErrors(apiResponse);
                    if (!ModelState.IsValid)
                    {
                        await Notify("Failed to detach schedule definition from CI", Web.ApiClient.Client.ResultMessageLevel.Error);
                        return Forbid();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message goes into ModelState, but the 204 response carries no body, so the
                // caller does not receive it.
                ModelState.AddModelError("", ex.Message);
                return NoContent();
            }



            return JsonSucced();
        }



    }
}
