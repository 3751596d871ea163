/*
 * Serves the console pages for attribute definitions of CI relations by passing every action to
 * the shared attribute-definition controller, with the business object type fixed to CIRelation.
 * The grid, create, edit and remove actions are gated only by the attribute-level permission. The
 * form-attribute actions (saving, assigning and removing attributes, default values, control
 * options) instead check in code and accept either the CI relation attributes permission or the CI
 * relation types permission. Apart from Index, each action is an override that forwards its
 * arguments unchanged to the base implementation.
 */
namespace Pelbefen.Web.Console.Controllers;

using AutoMapper;

using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;

public class CIRelationAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery> {
  /// <summary>
  /// Every dependency goes straight to the base constructor; the trailing
  /// BusinessObjectType.CIRelation is what points all inherited attribute logic at relation
  /// attributes rather than another object type.
  /// </summary>
  public CIRelationAttributesController(
    IStringLocalizer<SharedResource> localizer,
    CIRelationAttributeClient attributeClient,
    TranslationService translationService,
    ApiContext apiContext,
    NotificationService notifficationService,
    IMemoryCache memoryCache,
    IMapper mapper)
    : base(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.CIRelation) {
  }

  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public Task<IActionResult> Index(Guid? viewDefinitionId) {
    // A new, empty CIRelationAttributeDefinitionGridVM is handed to GridResult together with the
    // optional saved view id, which is passed on as received, including null.
    return GridResult(new CIRelationAttributeDefinitionGridVM(), viewDefinitionId);
  }

  public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType) {
    // Forwards the grid's data source request and the optional data type filter unchanged to the
    // base listing.
    return await base.All(request, dataType);
  }

  [MarkedAsSecured("Needs revisit")]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public override Task<IActionResult> Create() {
    // The parameterless overload opens the create form; the overload taking a form model receives
    // the submitted form.
    return base.Create();
  }

  [MarkedAsSecured("Needs revisit")]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public override Task<IActionResult> Create(AttributeDefinitionFormVM model) {
    return base.Create(model);
  }

  [MarkedAsSecured("Needs revisit")]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public override Task<IActionResult> Edit(Guid id) {
    // As with Create, the Guid overload loads the edit form and the model overload takes the
    // submission.
    return base.Edit(id);
  }

  [MarkedAsSecured("Needs revisit")]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public override Task<IActionResult> Edit(AttributeDefinitionFormVM model) {
    return base.Edit(model);
  }

  [MarkedAsSecured("Needs revisit")]
  [AuthorizePolice(PermissionCode.FullAccessToCIRelationAttributes)]
  public override Task<IActionResult> Remove(Guid id) {
    // Removal by id is delegated entirely to the base controller.
    return base.Remove(id);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "") {
    // Either permission is enough: a user holding only FullAccessToCIRelationTypes passes, and
    // only a user holding neither gets Forbid, which leaves the refusal response to the
    // authentication handler.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    // The attribute list bound from the form field Attributes, the return address, the alignment
    // type and the tab order string (empty by default) go to the base unchanged.
    return await base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = default, Guid? activeTabId = default, string controllerName = null) {
    // Same two-permission rule as SaveAttributes; the optional parent attribute, active tab and
    // controller name default to null when not supplied.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index) {
    // Posted counterpart of the assignment form; the selected model and its index are forwarded
    // only after the permission check passes.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.AssignAttribute(model, index);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> RemoveAttribute(Guid formAttributeId) {
    // Removes a single form attribute by id, under the same either-permission rule.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.RemoveAttribute(formAttributeId);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> SelectDefaultValue(Guid id) {
    // Opens the default-value form for the given id once either permission is present.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.SelectDefaultValue(id);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model) {
    // Submits the chosen default value, guarded the same way.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.SelectDefaultValue(model);
  }

  [MarkedAsSecured("Needs revisit")]
  public override async Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions) {
    // The ControlOptions string is passed through untouched along with the id.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return await base.SelectControlOptions(id, ControlOptions);
  }

  [MarkedAsSecured("Needs revisit")]
  public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model) {
    // This overload is synchronous, so the check and the forwarding both return the IActionResult
    // directly rather than a task.
    if (!User.HasPermission(PermissionCode.FullAccessToCIRelationAttributes) && !User.HasPermission(PermissionCode.FullAccessToCIRelationTypes)) {
      return Forbid();
    }

    return base.SelectControlOptions(model);
  }
}
