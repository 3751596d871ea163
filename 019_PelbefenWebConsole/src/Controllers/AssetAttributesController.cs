/*
 * Binds the generic attribute-definition controller to asset attributes. The constructor hands the
 * base the asset attribute client and BusinessObjectType.Asset. Every action here only attaches
 * attributes and then calls the base method with its arguments unchanged, so the behaviour lives
 * in the base class. Definition create, edit and remove require FullAccessToAssetAttributes, and
 * the form-attribute actions require FullAccessToCMDBConfiguration. Changing a policy attribute
 * here changes only who can reach the inherited logic.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Routing;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AssetCIType;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System.Collections.Generic;
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The base is closed over GetAttributeDefinitionListQuery; all request handling below is
    /// inherited.
    /// </summary>
    public class AssetAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// The arguments go to the base in order; the trailing BusinessObjectType.Asset is the only
        /// value this constructor adds itself.
        /// </summary>
        public AssetAttributesController(IStringLocalizer<SharedResource> localizer, AssetAttributeClient assetAttributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notifficationService, IMemoryCache memoryCache, IMapper mapper)
            : base(localizer, assetAttributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.Asset)
        {
        }

        // GET: AttributeDefinitions
        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Builds an empty grid view model and lets the base GridResult fill and render it; a
            // null viewDefinitionId is passed through as null.
            return GridResult<AssetAttributeDefinitionGridVM>(new AssetAttributeDefinitionGridVM(), viewDefinitionId);
        }

        #region AttributeDefinitions

        /// <summary>
        /// This is the only action in this file with MarkedAsNotSecured and no AuthorizePolice
        /// attribute, so the policy check attached to the other actions is not attached here.
        /// </summary>
        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Low)]
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            return await base.All(request, dataType);
        }

        /// <summary>
        /// The GET and POST overloads of Create, Edit and Remove each carry the same policy; when
        /// changing one, keep its pair in step.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> Create()
        {
            return base.Create();
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
        {
            return base.Create(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> Edit(Guid id)
        {
            return base.Edit(id);
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            return base.Edit(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToAssetAttributes)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> Remove(Guid id)
        {
            return base.Remove(id);
        }
        #endregion

        #region FormAttributes
        /// <summary>
        /// The form-attribute actions use the CMDB configuration permission, not the
        /// asset-attribute permission used for the definition actions above.
        /// </summary>
        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
        {
            // Model binding reads the posted form fields under the parameter name Attributes, so
            // renaming it changes which fields bind.
            return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
        {
            return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            return base.AssignAttribute(model, index);
        }

        /// <summary>
        /// HttpPost is the only verb attribute declared in this file.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> AssignAttributesToForms(List<Guid> parentIds, string controllerName = null)
        {
            return base.AssignAttributesToForms(parentIds, controllerName);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> AssignAttributesToFormsSubmit(SelectAttributesToFormsVM model)
        {
            return base.AssignAttributesToFormsSubmit(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        {
            return base.RemoveAttribute(formAttributeId);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> SelectDefaultValue(Guid id)
        {
            return base.SelectDefaultValue(id);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            return base.SelectDefaultValue(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        {
            // ControlOptions is forwarded as the raw string received; nothing here parses it.
            return base.SelectControlOptions(id, ControlOptions);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCMDBConfiguration)]
        [MarkedAsSecured(note: "Needs revisit")]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            // This overload is synchronous because it overrides a synchronous base signature.
            return base.SelectControlOptions(model);
        }
        #endregion   

    }
}
