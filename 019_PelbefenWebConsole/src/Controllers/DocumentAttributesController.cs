/*
 * Serves the document attribute-definition pages by reusing the generic attribute-definition
 * controller, with the business object type fixed to Document in the base constructor call. Almost
 * every action only adds permission attributes and forwards its arguments unchanged to the base
 * implementation. Index and the Create and Edit overloads that take no model require preview
 * permission; the other actions carrying a permission attribute require full access.
 * GetAllCustomDictionaryAttributes is the one action with its own logic: it loads every attribute
 * definition, keeps those bound to a dictionary, joins them with the cached dictionary definitions
 * and returns the built view models as JSON.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.OrganizationAttribute;
using Pelbefen.Web.Console.Models.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System.Linq;
using static Pelbefen.Web.Console.Services.NotificationService;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.Web.Console.Controllers;

public class DocumentAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
{
    /// <summary>
    /// Kept here as well as passed to the base, because GetAllCustomDictionaryAttributes hands it
    /// to the view-model builder.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> localizer;
    public DocumentAttributesController(IStringLocalizer<SharedResource> localizer,
                DocumentAttributeClient attributeClient,
                TranslationService translationService,
                ApiContext apiContext,
                NotificationService notificationService,
                IMemoryCache memoryCache,
                IMapper mapper) : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, Pelbefen.Shared.Common.BusinessObjectType.Document)
    {
        this.localizer = localizer;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewDocumentAttributeList)]
    public Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        // A fresh grid model and the optional view definition id are passed through, and a null id
        // is forwarded as is; the base GridResult decides what to show.
        return GridResult(new DocumentAttributeDefinitionGridVM(), viewDefinitionId);
    }

    [MarkedAsNotSecured("This action is not secured.")]
    public override Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
    {
        // Request and dataType are forwarded unchanged, so paging, sorting and filtering come
        // entirely from the base All.
        return base.All(request, dataType);
    }

    public virtual async Task<IActionResult> GetAllCustomDictionaryAttributes()
    {
        // Every attribute definition is fetched and the filtering happens in memory, so the cost
        // grows with the total number of definitions rather than with the number of matches.
        var res = await _attributeClient.GetAllAsync(Request);
        // Both conditions must hold: a definition with DataType DictionaryValue but a null
        // DictionaryDefinitionId is dropped, and so is one that has a dictionary id but another
        // data type.
        var dictAttrDefDtos = res.Content
            .Where(x => x.DictionaryDefinitionId.HasValue)
            .Where(x => x.DataType == AttributeDataType.DictionaryValue || x.DataType == AttributeDataType.DictionaryValue)
            .ToList();
        // Dictionary definitions are read through the cached accessor instead of a fresh client
        // call.
        var dictDefDtos = await apiContext.CachedDictionaryDefinitions.GetAllAsync();

        // Mapped to view models because the builder takes DictionaryDefinitionVM instances, not
        // DTOs.
        var dictDefs = mapper.Map<List<DictionaryDefinitionVM>>(dictDefDtos);

        // The builder receives the full set of dictionary definitions so each filtered attribute
        // can be paired with its dictionary; the resulting list is serialized straight to JSON.
        var attributeVMs = new AttributeDefinitionsVMBuilder(localizer, dictDefs).Build(dictAttrDefDtos, mapper);

        return Json(attributeVMs);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.AccessToPreviewDocumentAttributeList)]
    public override Task<IActionResult> Create()
    {
        return base.Create();
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
    {
        return base.Create(model);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.AccessToPreviewDocumentAttributeList)]
    public override Task<IActionResult> Edit(Guid id)
    {
        return base.Edit(id);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
    {
        return base.Edit(model);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> Remove(Guid id)
    {
        return base.Remove(id);
    }

    #region Assign attribute

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
    {
        // tabOrder defaults to an empty string when the form omits it and is forwarded untouched
        // along with the posted attribute list.
        return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
    {
        // The optional parent attribute, active tab and controller name keep their null defaults
        // when absent, and the base works out the assignment context from them.
        return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
    {
        // The posted selection model and its index are forwarded together; the index is not
        // checked here.
        return base.AssignAttribute(model, index);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
    {
        return base.RemoveAttribute(formAttributeId);
    }

    #endregion

    #region Selectable attribute definitions

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> SelectDefaultValue(Guid id)
    {
        return base.SelectDefaultValue(id);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
    {
        return base.SelectDefaultValue(model);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
    {
        // The parameter name ControlOptions is what model binding matches against the posted
        // field, so renaming it changes which request value arrives.
        return base.SelectControlOptions(id, ControlOptions);
    }

    [MarkedAsSecured("Needs revisit", PermissionCode.None)]
    [AuthorizePolice(PermissionCode.FullAccessToDocumentAttributes)]
    public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
    {
        // Synchronous, returning IActionResult rather than a Task, to match the base signature it
        // overrides.
        return base.SelectControlOptions(model);
    }

    #endregion
}
