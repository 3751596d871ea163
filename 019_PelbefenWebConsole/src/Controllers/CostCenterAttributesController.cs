/*
 * Binds the generic attribute-definition controller to the CostCenter business object by passing
 * its injected services and BusinessObjectType.CostCenter to the base constructor. Index builds
 * the list view from a fresh CostCenterAttributeDefinitionGridVM and an optional view definition
 * id through GridResult. Every other action overrides a base action only to place permission
 * attributes on it and then delegates with the same arguments. Request handling and results come
 * from the base class, so behaviour changes belong there, while per-action permissions belong
 * here.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.CostCenterAttribute;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// Manages CostCenter attribute definitions.
/// </summary>
public class CostCenterAttributesController(
    IStringLocalizer<SharedResource> localizer,
    TranslationService translationService,
    CostCenterAttributeClient attributeClient,
    ApiContext apiContext,
    NotificationService notificationService,
    IMemoryCache memoryCache,
    IMapper mapper)
    : AttributeDefinitionsController<GetAttributeDefinitionListQuery>(
        localizer: localizer,
        attributeClient: attributeClient,
        translationService: translationService,
        apiContext: apiContext,
        notifficationService: notificationService,
        memoryCache: memoryCache,
        mapper: mapper,
        businessObject: BusinessObjectType.CostCenter)
{
    /// <summary>
    /// Initial view for the CostCenter attribute definition list.
    /// </summary>
    public Task<IActionResult> Index(Guid? viewDefinitionId)
        => this.GridResult(new CostCenterAttributeDefinitionGridVM(), viewDefinitionId);

    /// <summary>
    /// Grid data endpoint for the Kendo grid, which sends paging, sorting and filtering in the
    /// DataSourceRequest; dataType is passed on as given, including null.
    /// </summary>
    public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
    {
        // The base result is returned unchanged. Unlike the actions below, this override adds no
        // permission attributes of its own.
        var result = await base.All(request, dataType);
        return result;
    }

    /// <summary>
    /// The GET and POST Create overloads carry identical attributes, so a permission change to one
    /// should be mirrored on the other.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
    public override Task<IActionResult> Create()
        => base.Create();

    /// <summary>
    /// Model binding fills the form model from the posted form, and the base class handles it.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
    public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
        => base.Create(model);

    /// <summary>
    /// Edit, like Create and Remove, is gated by PossibilityToAddCostCenter.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
    public override Task<IActionResult> Edit(Guid id)
        => base.Edit(id);

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
    public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        => base.Edit(model);

    /// <summary>
    /// Remove of a definition uses the same add permission as Create and Edit, not the remove
    /// permission used by the form-layout actions below.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToAddCostCenter)]
    public override Task<IActionResult> Remove(Guid id)
        => base.Remove(id);

    /// <summary>
    /// The form-layout actions from here to the end are gated by PossibilityToRemoveCostCenter. The
    /// Attributes list binds from the form by parameter name, and tabOrder is an empty string when
    /// it is not posted.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> SaveAttributes(
        Guid parentId,
        Guid? parentAttributeId,
        [FromForm] List<FormAttributeVM> Attributes,
        string returnUri,
        int? attributeAlignmentType,
        string tabOrder = "")
        => base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);

    /// <summary>
    /// The optional ids and controllerName default to null and are passed on without any checks.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> AssignAttribute(
        Guid parentId,
        Guid? parentAttributeId = null,
        Guid? activeTabId = null,
        string? controllerName = null)
        => base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);

    /// <summary>
    /// The index from the request is passed to the base action alongside the selection model.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        => base.AssignAttribute(model, index);

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        => base.RemoveAttribute(formAttributeId);

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> SelectDefaultValue(Guid id)
        => base.SelectDefaultValue(id);

    /// <summary>
    /// This POST counterpart of the id-based overload above carries the same attributes.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        => base.SelectDefaultValue(model);

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        => base.SelectControlOptions(id, ControlOptions);

    /// <summary>
    /// This is the only override that returns IActionResult synchronously rather than a Task.
    /// </summary>
    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.PossibilityToRemoveCostCenter)]
    public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        => base.SelectControlOptions(model);
}
