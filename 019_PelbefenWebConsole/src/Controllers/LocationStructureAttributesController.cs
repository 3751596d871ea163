/*
 * Offers attribute definition management for location structures by reusing the generic attribute
 * definitions controller. The constructor hands the base a location-structure attribute client and
 * fixes the business object type to LocationStructure. Each override simply forwards to the base
 * implementation with the same arguments. What the overrides add is per-action permission
 * attributes. Creating, editing and removing definitions require FullAccessToCIAttributes. Saving
 * form attributes, assigning or removing them, and choosing default values or control options
 * require PossibilityToEditConfigurationItem.
 */
using System.Collections.Generic;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System;


namespace Pelbefen.Web.Console.Controllers;


/// <summary>
/// The generic argument fixes GetAttributeDefinitionListQuery as the query type the base works
/// with.
/// </summary>
public class LocationStructureAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
{
    /// <summary>
    /// All dependencies go to the base in its own parameter order. The
    /// BusinessObjectType.LocationStructure argument is what ties the shared logic to location
    /// structures.
    /// </summary>
    public LocationStructureAttributesController(IStringLocalizer<SharedResource> localizer, LocationStructureAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notifficationService, IMemoryCache memoryCache, IMapper mapper)
    : base(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.LocationStructure)
    { }

    /// <summary>
    /// The list action carries no permission attribute here; it awaits the base result and returns
    /// it as is.
    /// </summary>
    public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType) => await base.All(request, dataType);

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
    public override Task<IActionResult> Create() => base.Create();

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
    public override Task<IActionResult> Create(AttributeDefinitionFormVM model) => base.Create(model);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
    public override Task<IActionResult> Edit(Guid id) => base.Edit(id);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
    public override Task<IActionResult> Edit(AttributeDefinitionFormVM model) => base.Edit(model);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
    public override Task<IActionResult> Remove(Guid id) => base.Remove(id);



    /// <summary>
    /// [FromForm] binds the Attributes list from posted form fields. tabOrder falls back to an
    /// empty string when it is not posted. Every argument reaches the base in the same order.
    /// </summary>
    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm]List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "") => base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null) => base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index) => base.AssignAttribute(model, index);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> RemoveAttribute(Guid formAttributeId) => base.RemoveAttribute(formAttributeId);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> SelectDefaultValue(Guid id) => base.SelectDefaultValue(id);

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model) => base.SelectDefaultValue(model);

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions) => base.SelectControlOptions(id, ControlOptions);


    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model) => base.SelectControlOptions(model);
}
