/*
 * Manages the conditions attached to form definitions. It lists them for a Kendo grid and runs a
 * two-step flow: SelectType returns a chosen condition type id, and Create and Edit render and
 * submit the matching parameter view model. Condition type ids 0, 13, 1, 40, 41 and 42 select
 * IssueCategory, IssueType, IssueStatus, CIRelationType, CIType and CI parameter VMs. Each VM
 * builds its own create or update command, and the controller then fills the shared fields before
 * sending it through the API client. Every action except All requires PossibilityToEditRole or
 * PossibilityToEditConfigurationItem. Each model is given the
 * "FormDefinitionConditions/EditableFormCondition" partial name before it is rendered.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.CICondition;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Net;

namespace Pelbefen.Web.Console.Controllers;

public class FormDefinitionConditionsController : BaseHorizonController
{
    /// <summary>
    /// The generic argument is RuleConditionsController, so lookups use that type's resources. The
    /// localizer is only handed to SelectFormDefinitionConditionTypeVM.
    /// </summary>
    private readonly IStringLocalizer<RuleConditionsController> localizer;

    public FormDefinitionConditionsController(ApiContext apiContext, IStringLocalizer<RuleConditionsController> localizer, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
        this.localizer = localizer;
    }

    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, Guid? formId)
    {
        // A null formId becomes Guid.Empty through GetValueOrDefault. The current Request is sent
        // together with the id.
        var conditionsResult = await apiContext.FormDefinitionCondition.GetAllRelatedToFormDefinition(Request, formId.GetValueOrDefault());
        // Each returned dto is wrapped in a FormDefinitionConditionVM, and the grid receives the
        // result in Kendo's DataSourceResult shape.
        var kendoResult = conditionsResult.ToDataSourceResult(dto =>
        {
            return new FormDefinitionConditionVM(dto);
        });
        return Json(kendoResult);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Create(int conditionTypeId, Guid? formId)
    {
        // Holding either permission is enough. Only a user with neither gets the Forbid result.
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }
        BaseConditionParamsVM model = null;
        // The id chooses the concrete parameter VM. For example, conditionTypeId 40 creates a
        // CIRelationTypeConditionParamsVM and 42 creates a CIConditionParamsVM.
        switch (conditionTypeId)
        {
            case 0:
                model = new IssueCategoryConditionParamsVM();
                break;
            case 13:
                model = new IssueTypeConditionParamsVM();
                break;
            case 1:
                model = new IssueStatusConditionParamsVM();
                break;
            case 40:
                model = new CIRelationTypeConditionParamsVM();
                break;
            case 41:
                model = new CITypeConditionParamsVM();
                break;
            case 42:
                model = new CIConditionParamsVM();
                break;
        }

        // The form id and the partial name are set after the switch, so they apply whichever
        // subclass was created.
        model.FormDefinitionId = formId;
        model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
        return PartialView(model);
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Create(BaseConditionParamsVM model)
    {
        // The POST repeats the permission check because passing the GET check does not guard this
        // action.
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }

        if (ModelState.IsValid == false)
        {
            // The posted model is rendered again, so the partial name is assigned before it is
            // returned.
            model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
            return await JsonNotSucceedCreatePartial(model);
        }

        try
        {
            ApiResponse<FormDefinitionConditionDto>? result = null;
            CreateConditionCommand command = null;
            // ConditionType picks the cast. If the bound model is not that subclass, the cast
            // throws InvalidCastException, and the catch below reports it as a model error.
            if (model.ConditionType == 0)
            {
                command = ((IssueCategoryConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            else if (model.ConditionType == 13)
            {
                command = ((IssueTypeConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            else if (model.ConditionType == 1)
            {
                command = ((IssueStatusConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            else if (model.ConditionType == 40)
            {
                command = ((CIRelationTypeConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            else if (model.ConditionType == 41)
            {
                command = ((CITypeConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            else if (model.ConditionType == 42)
            {
                command = ((CIConditionParamsVM)model).GetCreateFormConditionCommand();
            }
            // Name and Operator are common to every condition type. They are set after the
            // type-specific command is built so that the form's values end up in the command.
            command.Name = model.Name;
            command.Operator = model.Operator;

            result = await apiContext.FormDefinitionCondition.CreateCondition(command);

            // Only 201 counts as success outright. Any other status is checked through the errors
            // that ApplyModelErrors adds.
            if (result.StatusCode != HttpStatusCode.Created)
            {
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    // This failure path sets the partial name again, like the other failure paths
                    // in this method.
                    model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
        }
        catch (Exception ex)
        {
            this.ModelState.AddModelError("", ex.Message);
            // The exception message becomes a model-level error, and the partial name is restored
            // so the form can be shown again.
            model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
            return await JsonNotSucceedCreatePartial(model);
        }

        return JsonSucced();
    }


    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(Guid id)
    {
        // This uses the same either-permission rule as the other actions.
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }
        // The VM type is chosen from the stored condition's ConditionType, using the same id
        // mapping as Create. Each VM constructor fills itself from the dto.
        var dto = await apiContext.FormDefinitionCondition.GetAsync(id);
        BaseConditionParamsVM model = null;
        if (dto.ConditionType == 0)
        {
            model = new IssueCategoryConditionParamsVM(dto);
        }
        else if (dto.ConditionType == 13)
        {
            model = new IssueTypeConditionParamsVM(dto);
        }
        else if (dto.ConditionType == 1)
        {
            model = new IssueStatusConditionParamsVM(dto);
        }
        else if (dto.ConditionType == 40)
        {
            model = new CIRelationTypeConditionParamsVM(dto);
        }
        else if (dto.ConditionType == 41)
        {
            model = new CITypeConditionParamsVM(dto);
        }
        else if (dto.ConditionType == 42)
        {
            model = new CIConditionParamsVM(dto);
        }

        model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
        return PartialView(model);
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Edit(BaseConditionParamsVM model)
    {
        // Edit on POST is guarded separately from Edit on GET.
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }

        if (ModelState.IsValid == false)
        {
            // As in Create, the partial name is reassigned before the posted model is returned on
            // a validation failure.
            model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
            return await JsonNotSucceedEditPartial(model);
        }

        try
        {
            // The update command comes from the same ConditionType-to-subclass casts that Create
            // uses. A mismatched cast ends in the catch below.
            UpdateConditionCommand command = null;
            if (model.ConditionType == 0)
            {
                command = ((IssueCategoryConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            else if (model.ConditionType == 13)
            {
                command = ((IssueTypeConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            else if (model.ConditionType == 1)
            {
                command = ((IssueStatusConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            else if (model.ConditionType == 40)
            {
                command = ((CIRelationTypeConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            else if (model.ConditionType == 41)
            {
                command = ((CITypeConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            else if (model.ConditionType == 42)
            {
                command = ((CIConditionParamsVM)model).GetUpdateFormConditionCommand();
            }
            // The id is written into the command and also passed as the route argument of
            // UpdateCondition. If Id is null, reading Value throws, and the catch handles it.
            command.Id = model.Id.Value;
            command.Name = model.Name;
            command.Operator = model.Operator;

            var result = await apiContext.FormDefinitionCondition.UpdateCondition(command, model.Id.Value);
            // The update path expects 200 OK, unlike the create path, which expects 201.
            if (result.StatusCode != HttpStatusCode.OK)
            {
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
                    return await JsonNotSucceedEditPartial(model);
                }
            }
        }
        catch (Exception ex)
        {
            this.ModelState.AddModelError("", ex.Message);
            model.ContentPartialViewName = "FormDefinitionConditions/EditableFormCondition";
            return await JsonNotSucceedEditPartial(model);
        }


        return JsonSucced();
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Remove(Guid id)
    {
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }
        // Only 204 is treated as success. Every other status returns a bare BadRequest.
        var result = await apiContext.FormDefinitionCondition.RemoveAsync(id);
        if (result != HttpStatusCode.NoContent)
        {
            return BadRequest();
        }
        return NoContent();
    }



    [MarkedAsSecured("This action is secured internally.")]
    public IActionResult SelectType(FormDefinitionType type)
    {
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }
        // The type-picker model is built from the localizer and the given FormDefinitionType.
        return PartialView(new SelectFormDefinitionConditionTypeVM(localizer, type));
    }

    [HttpPost]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> SelectType(SelectFormDefinitionConditionTypeVM model)
    {
        if (!User.HasPermission(PermissionCode.PossibilityToEditRole) && !User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem))
        {
            return Forbid();
        }

        if (ModelState.IsValid == false)
        {
            // On invalid input a new VM is built from the posted Type instead of reusing the
            // posted model. This way, whatever its constructor derives from the localizer is
            // recomputed.
            return await JsonNotSucceedPartial("SelectType", new SelectFormDefinitionConditionTypeVM(localizer, model.Type));
        }



        // The selected id is returned as JSON in the same numeric form that Create's
        // conditionTypeId switch accepts.
        return Json(new { success = true, conditionTypeId = model.SelectedConditionTypeId });
    }
}
