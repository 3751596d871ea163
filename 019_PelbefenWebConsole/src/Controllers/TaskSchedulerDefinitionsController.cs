/*
 * Handles the task scheduler definition screens: a grid page with its data, create and edit forms
 * served as partial views, removal, and a partial holding the recurrence settings for a chosen
 * recurrence type. Reads and writes go through the TaskSchedulerDefinition client on the base
 * ApiContext, and the mapper converts between form view models and the create or update commands.
 * Form models get their option lists from InitializeSelectList, which is called again on each
 * post, so a form re-rendered after a failure still has its options. For minutely recurrences the
 * form shows the interval as text, and it is converted back to minutes on save.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Controller for task scheduler definitions management.
/// </summary>
public class TaskSchedulerDefinitionsController : FileUploadController
{
    /// <summary>
    /// This localizer is passed to InitializeSelectList each time a form model is prepared.
    /// </summary>
    private readonly IStringLocalizer<TaskSchedulerDefinitionFormVM> taskSchedulerLocalizer;

    public TaskSchedulerDefinitionsController(
        ApiContext apiContext,
        IStringLocalizer<TaskSchedulerDefinitionFormVM> taskSchedulerLocalizer,
        NotificationService notificationService,
        IMapper mapper
    ) : base(apiContext, notificationService, mapper)
    {
        this.taskSchedulerLocalizer = taskSchedulerLocalizer;
    }

    [AuthorizePolice(Shared.PermissionCode.AccessToPreviewTaskSchedulerDefinitionList)]
    public Task<IActionResult> Index(Guid? viewDefinitionId = null)
    {
        // The base controller's GridResult handles grid rendering and the optional saved view
        // definition.
        return GridResult(new TaskSchedulerDefinitionGridVM(), viewDefinitionId);
    }

    /// <summary>
    /// Returns all task scheduler definitions.
    /// </summary>
    [HttpPost]
    [MarkedAsNotSecured(note: "This action is not secured.", riskLevel: SecurityRisk.Low)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
    {
        var responseItems = await apiContext.TaskSchedulerDefinition.GetAllAsync();
        var responseItems2 = mapper.Map<List<TaskSchedulerDefinitionVM>>(responseItems);

        // Kendo applies the grid request's paging, sorting and filtering to the full list returned
        // by the API.
        return Json(responseItems.ToDataSourceResult(request));
    }

    /// <summary>
    /// Create page.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToAddTaskSchedulerDefinition)]
    public IActionResult Create()
    {
        var model = new TaskSchedulerDefinitionFormVM();
        // Select lists are filled before the partial view is rendered.
        model.InitializeSelectList(taskSchedulerLocalizer);

        return PartialView(model);
    }

    /// <summary>
    /// Create new task scheduler definition.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.PossibilityToAddTaskSchedulerDefinition)]
    public async Task<IActionResult> Create(TaskSchedulerDefinitionFormVM model)
    {
        // Filled before validation, so the re-rendered form on either failure path below still has
        // its options.
        model.InitializeSelectList(taskSchedulerLocalizer);
        if (!ModelState.IsValid)
        {
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new { IsSuccess = false, html });
        }

        try
        {
            var request = mapper.Map<CreateTaskSchedulerDefinitionCommand>(model.TaskSchedulerDefinition);
            // For minutely recurrences the minute count comes from the typed IntervalDescription.
            // When MinutesFromFormat returns null, the interval falls back to 60.
            if (request.RecurenceOptions.RecurenceType == RecurenceType.Minutely)
            {
                request.RecurenceOptions.Interval = RecurenceOptions.MinutesFromFormat(model.TaskSchedulerDefinition.RecurenceOptions.IntervalDescription) ?? 60;
            }
            // IsRecursive is true whenever a recurrence type was chosen, and false when none was.
            request.IsRecursive = model.TaskSchedulerDefinition.RecurenceOptions.RecurenceType.HasValue;

            var response = await apiContext.TaskSchedulerDefinition.CreateAsync(request);
        }
        catch (Exception ex)
        {
            // Exceptions from the mapping or the API are shown as a model-wide error in the
            // re-rendered form.
            ModelState.AddModelError("", ex.Message);
            var html = await this.RenderViewAsync("Create", model, true);
            return Json(new { IsSuccess = false, html });
        }

        return Json(new { IsSuccess = true });
    }

    /// <summary>
    /// Edit page.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToEditTaskSchedulerDefinition)]
    public async Task<IActionResult> Edit(Guid id)
    {
        var response = await apiContext.TaskSchedulerDefinition.GetAsync(id);

        var responseItem = mapper.Map<TaskSchedulerDefinitionVM>(response);

        var model = new TaskSchedulerDefinitionFormVM { TaskSchedulerDefinition = responseItem };

        // Minutely intervals are stored as minutes but edited as text, so FormatMinutes turns the
        // number into a description. The Create and Edit posts reverse this with
        // MinutesFromFormat.
        if (responseItem.RecurenceOptions.RecurenceType == RecurenceType.Minutely)
        {
            model.TaskSchedulerDefinition.RecurenceOptions.IntervalDescription = RecurenceOptions.FormatMinutes(responseItem.RecurenceOptions.Interval);
        }

        model.InitializeSelectList(taskSchedulerLocalizer);

        return PartialView(model);
    }

    /// <summary>
    /// Saves an edited definition, using the same select-list, validation and error flow as the
    /// Create post.
    /// </summary>
    [HttpPost]
    [AuthorizePolice(Shared.PermissionCode.PossibilityToEditTaskSchedulerDefinition)]
    public async Task<IActionResult> Edit(TaskSchedulerDefinitionFormVM model)
    {
        model.InitializeSelectList(taskSchedulerLocalizer);
        if (!ModelState.IsValid)
        {
            var html = await this.RenderViewAsync("Edit", model, true);
            return Json(new { IsSuccess = false, html });
        }

        try
        {
            var request = mapper.Map<UpdateTaskSchedulerDefinitionCommand>(model.TaskSchedulerDefinition);
            // IsRecursive and the minutely interval are derived the same way as in Create. The id
            // for the update call comes from the mapped command.
            request.IsRecursive = model.TaskSchedulerDefinition.RecurenceOptions.RecurenceType.HasValue;
            if (request.RecurenceOptions.RecurenceType == RecurenceType.Minutely)
            {
                request.RecurenceOptions.Interval = RecurenceOptions.MinutesFromFormat(model.TaskSchedulerDefinition.RecurenceOptions.IntervalDescription) ?? 60;
            }

            var response = await apiContext.TaskSchedulerDefinition.UpdateAsync(request, request.Id);
        }
        catch (Exception ex)
        {
            ModelState.AddModelError("", ex.Message);
            var html = await this.RenderViewAsync("Edit", model, true);
            return Json(new { IsSuccess = false, html });
        }

        return Json(new { IsSuccess = true });
    }

    /// <summary>
    /// Removes task scheduler definition.
    /// </summary>
    [AuthorizePolice(Shared.PermissionCode.PossibilityToRemoveTaskSchedulerDefinition)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.TaskSchedulerDefinition.RemoveAsync(id);

        // Any status other than 204 No Content produces a bare 400, with no message sent to the
        // user.
        if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
        {
            return BadRequest();
        }

        return NoContent();
    }

    [MarkedAsSecured(note: "This action is secured internally.")]
    public async Task<IActionResult> RecurenceOptionsPartial(RecurenceType recurenceType, Guid? schedulerId)
    {
        // The partial serves both the create and the edit form, so either the add or the edit
        // permission lets it through. A user with neither gets Forbid.
        if (!User.HasPermission(Shared.PermissionCode.PossibilityToAddTaskSchedulerDefinition) && !User.HasPermission(Shared.PermissionCode.PossibilityToEditTaskSchedulerDefinition))
        {
            return Forbid();
        }

        // When a saved definition's id is given, its stored options are reused only if the
        // requested type matches its stored type. For example, a definition saved as minutely gets
        // its own values back when minutely is picked, but gets blank options for any other type.
        if (schedulerId is not null && schedulerId != Guid.Empty)
        {
            var response = await apiContext.TaskSchedulerDefinition.GetAsync(schedulerId.Value);
            var responseItem = mapper.Map<TaskSchedulerDefinitionVM>(response);

            if (responseItem.RecurenceOptions.RecurenceType == recurenceType)
            {
                return PartialView("~/Views/Partial/TaskSchedulerDefinitions/RecurenceOptionsView.cshtml", responseItem.RecurenceOptions);
            }
        }

        // A new definition, an empty id or a different type gets a fresh options model with only
        // the chosen recurrence type set.
        return PartialView("~/Views/Partial/TaskSchedulerDefinitions/RecurenceOptionsView.cshtml", new RecurenceOptionsVM() { RecurenceType = recurenceType });
    }
}
