/*
 * Serves the screens that list, create, edit, show and remove user conditional groups, passing
 * each request on to the user conditional group API client held by the base controller's
 * apiContext. Listing actions return JSON shaped for Kendo grids and autocompletes. Create and
 * Edit each have a GET that renders a partial view and a POST that maps the view model to a
 * command with AutoMapper. A failed POST re-renders the partial with errors, and a successful one
 * sends a localized notification. Remove and the autocomplete actions take an id or a data source
 * request and return a status or JSON.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using Pelbefen.Web.DTO.Core.UserGroup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers;

public class UserConditionalGroupsController : BaseHorizonController
{
    /// <summary>
    /// Holds texts specific to this controller, used in the Create and Edit notifications;
    /// sharedLocalizer supplies the shared warning text used by Remove.
    /// </summary>
    private IStringLocalizer<UserConditionalGroupsController> localizer;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;
    public UserConditionalGroupsController(ApiContext apiContext,
                                           IStringLocalizer<UserConditionalGroupsController> localizer,
                                           IStringLocalizer<SharedResource> sharedLocalizer,
                                           NotificationService notificationService,
                                           IMapper mapper) : base(apiContext, notificationService, mapper)
    {
        this.localizer = localizer;
        this.sharedLocalizer = sharedLocalizer;
    }

    /// <summary>
    /// Builds a grid model for the optional module and passes it, with the view definition id, to
    /// the base class GridResult.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewUserConditionalGroupsList)]

    public Task<IActionResult> Index(Guid? viewDefinitionId, MHModule? module)
        => GridResult(new UserConditionalGroupGridVM(module), viewDefinitionId);


    /// <summary>
    /// The includeConditionDefinitions flag picks the client variant, and module picks the
    /// endpoint; the result is mapped to UserConditionalGroupVM items through ToDataSourceResult.
    /// </summary>
    [MarkedAsNotSecured("Used in many system parts", SecurityRisk.Medium)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request,
                                           MHModule? module,
                                           bool includeConditionDefinitions = false)
    {
        // Both branches below assign this, so the null start value is never returned.
        ApiResponse<List<UserConditionalGroupDto>> response = null;
        var client = apiContext.UserConditionalGroupClient;


        if (includeConditionDefinitions)
        {
            // The client returned here is the one used for the fetch below, so condition
            // definitions are requested only when the flag is true.
            client = client.WithConditionDefinitions();
        }

        if (module != null)
        {
            response = await client.GetAllForModuleAsync(Request, module.Value);
        }
        else
        {
            response = await client.GetAllAsync(Request);
        }

        return Json(response.ToDataSourceResult<UserConditionalGroupVM>());
    }



    /// <summary>
    /// Returns the API response as JSON as it is, with no grid shaping and no mapping to view
    /// models.
    /// </summary>
    [MarkedAsNotSecured("Used in many system parts", SecurityRisk.Medium)]
    public async Task<JsonResult> GetAll()
    {
        var response = await apiContext.UserConditionalGroupClient.GetAllAsync();
        return Json(response);
    }



    #region Create
    /// <summary>
    /// Opens an empty form preset with the module, rendered as a partial view.
    /// </summary>
    [AuthorizePolice(PermissionCode.PossibilityToAddUserConditionalGroup)]
    public IActionResult Create(MHModule module)
    {
        var result = new UserConditionalGroupVM()
        {
            Module = module
        };
        return PartialView(result);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToAddUserConditionalGroup)]
    public async Task<IActionResult> Create(UserConditionalGroupVM model)
    {
        // An invalid ModelState re-renders the partial before any API call is made.
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            var dto = mapper.Map<CreateUserConditionalGroupCommand>(model);
            // Sends each entry's SerializedObject; when the list is null the whole chain yields
            // null, so the command's list stays null.
            dto.ConditionDefinitionSerializedList = model.ConditionDefinitionForManipulationList?.Select(x => x.SerializedObject).ToList();
            var response = await apiContext.UserConditionalGroupClient.CreateAsync(dto);

            // ApplyModelErrors runs only for a status other than Created, and the partial is
            // returned only when it leaves ModelState invalid.
            if (response.StatusCode != HttpStatusCode.Created)
            {
                ApplyModelErrors(response);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
        }
        catch (Exception e)
        {
            // Exceptions from mapping or the API call become a model-level error under the empty
            // key, so the form shows the message.
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedCreatePartial(model);
        }

        // The %name% placeholder is replaced with the group name; for a group named Admins the
        // text reads "...group 'Admins'...".
        await Notify(localizer["Added new user conditional group '%name%'..."].Value.Replace("%name%", model.Name));

        return Json(new { success = true });
    }
    #endregion

    #region Edit

    [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
    public async Task<IActionResult> Edit(Guid id)
    {
        // Condition definitions are loaded so the form can list them. A group with a
        // SystemTypeCode set gets Forbid and cannot be edited here.
        var entity = await apiContext.UserConditionalGroupClient.WithConditionDefinitions().GetAsync(id);
        if (entity.SystemTypeCode != null)
        {
            return Forbid();
        }

        var result = mapper.Map<UserConditionalGroupVM>(entity);
        // Entries carry only Id and Name; their SerializedObject is left unset, which the POST
        // handles by sending the Id.
        result.ConditionDefinitionForManipulationList = entity.ConditionDefinitions?.Select(x => new UserConditionDefinitionForManipulationVM()
        {
            Id = x.Id,
            Name = x.Name
        }).ToList();
        return PartialView(result);
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.PossibilityToEditUserConditionalGroup)]
    public async Task<IActionResult> Edit(UserConditionalGroupVM model)
    {
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            var dto = mapper.Map<UpdateUserConditionalGroupCommand>(model);
            // An entry with a real SerializedObject sends it. An entry whose value is empty or the
            // literal "null" sends its Id as a GUID string instead, as happens for definitions
            // loaded unchanged by the Edit GET.
            dto.ConditionDefinitionSerializedList = model.ConditionDefinitionForManipulationList?.Select(x => !string.IsNullOrEmpty(x.SerializedObject) && x.SerializedObject != "null" ? x.SerializedObject : x.Id.ToString()).ToList();
            var response = await apiContext.UserConditionalGroupClient.UpdateAsync(dto, model.Id);
            // Unlike Create, API errors are applied whatever the status code.
            ApplyModelErrors(response);
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
        }
        catch (Exception e)
        {
            ModelState.AddModelError("", e.Message);
            return await JsonNotSucceedEditPartial(model);
        }


        await Notify(localizer["Updated user conditional group named '%name%'..."].Value.Replace("%name%", model.Name));
        return JsonSucced();
    }

    #endregion

    #region Details

    /// <summary>
    /// Uses the list-preview permission and fetches without condition definitions, rendering a full
    /// view wrapped in UserConditionalGroupDetailsVM.
    /// </summary>
    [AuthorizePolice(PermissionCode.AccessToPreviewUserConditionalGroupsList)]
    public async Task<IActionResult> Details(Guid id)
    {
        var entity = await apiContext.UserConditionalGroupClient.GetAsync(id);
        var vm = mapper.Map<UserConditionalGroupVM>(entity);
        return View(new UserConditionalGroupDetailsVM(vm));
    }
    #endregion

    #region Remove

    [AuthorizePolice(PermissionCode.PossibilityToRemoveUserConditionalGroup)]
    public async Task<IActionResult> Remove(Guid id)
    {
        var response = await apiContext.UserConditionalGroupClient.RemoveAsync(id);

        // Only NoContent counts as success. Forbidden adds a warning notification before the
        // BadRequest, while any other status returns BadRequest with no notification.
        if (response != HttpStatusCode.NoContent)
        {
            if (response == HttpStatusCode.Forbidden)
            {
                await Notify(sharedLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Warning);
            }
            return BadRequest();
        }

        return NoContent();
    }

    #endregion

    #region issue distinct params autocomplete

    /// <summary>
    /// Fetches the distinct groups and applies the Kendo request's paging, sorting and filtering to
    /// them here through ToDataSourceResult.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetIssueReporterDistinctParams([DataSourceRequest] DataSourceRequest request)
    {
        var client = apiContext.UserConditionalGroupClient;
        var response = await client.GetDistinctUserConditionalGroupsAsync();
        return Json(response.ToDataSourceResult(request));
    }

    /// <summary>
    /// Calls the same client method as the reporter action, so both return identical data under
    /// different action names.
    /// </summary>
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> GetIssueAuthorDistinctParams([DataSourceRequest] DataSourceRequest request)
    {
        var client = apiContext.UserConditionalGroupClient;
        var response = await client.GetDistinctUserConditionalGroupsAsync();
        return Json(response.ToDataSourceResult(request));
    }

    #endregion

}
