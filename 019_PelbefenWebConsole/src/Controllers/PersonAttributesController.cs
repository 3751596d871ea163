/*
 * Serves person attribute definitions by reusing the generic attribute-definition controller,
 * fixed to the Person business object type and the GetAttributeDefinitionListQuery list query.
 * Index builds the grid page here; every other action overrides a base action only to place this
 * controller's permission attributes on it and forwards its arguments unchanged, so the behaviour
 * itself lives in the base class. Definition maintenance actions use AccessToPreviewAttributeList,
 * while the form-arrangement actions further down use PossibilityToEditPerson.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.PersonAttribute;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers;

public class PersonAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
{

    /// <summary>
    /// All dependencies go to the base constructor; BusinessObjectType.Person is what ties the
    /// shared logic to persons, and this class keeps no state of its own.
    /// </summary>
    public PersonAttributesController(IStringLocalizer<SharedResource> localizer, PersonAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notificationService, IMemoryCache memoryCache, IMapper mapper)
        : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, BusinessObjectType.Person)
    {

    }
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        // viewDefinitionId is passed through to GridResult as given, null included.
        return GridResult(new PersonAttributeDefinitionGridVM(), viewDefinitionId);
    }


    public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
    {
        // The base result is returned as is; this override adds no attributes and no filtering of
        // its own.
        var result = await base.All(request, dataType);
        return result;
    }

    public async Task<IActionResult> GetAllBitAttributes()
    {
        // Exposes the base GetAll under its own action name, always with the fixed argument 0.
        var response = await base.GetAll(0);
        return response;
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
    public override Task<IActionResult> Create()
    {
        return base.Create();
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
    public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
    {
        return base.Create(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
    public override Task<IActionResult> Edit(Guid id)
    {
        return base.Edit(id);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
    public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
    {
        return base.Edit(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
    public override Task<IActionResult> Remove(Guid id)
    {
        return base.Remove(id);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
    {
        return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
    {
        return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
    {
        return base.AssignAttribute(model, index);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
    {
        return base.RemoveAttribute(formAttributeId);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> SelectDefaultValue(Guid id)
    {
        return base.SelectDefaultValue(id);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
    {
        return base.SelectDefaultValue(model);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
    {
        return base.SelectControlOptions(id, ControlOptions);
    }

    [MarkedAsSecured("Needs revisit")]
    [AuthorizePolice(PermissionCode.PossibilityToEditPerson)]
    public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
    {
        return base.SelectControlOptions(model);
    }
}
