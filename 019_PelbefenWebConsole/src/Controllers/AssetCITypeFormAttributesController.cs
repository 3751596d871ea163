/*
 * Manages attribute definitions and form attributes for asset/CI types, where a type may accept
 * asset attributes, CI attributes or both. The base is built with the CI attribute client and no
 * business object type, and the asset client is kept here as well. Every action checks permissions
 * inline and returns Forbid before delegating to the base. Definition actions accept either the
 * CI-attributes or the asset-attributes permission. Form-attribute actions accept either the
 * CI-attributes or the CMDB-configuration permission. The GET AssignAttribute does not delegate:
 * it builds the candidate list itself from one or both clients, depending on the type's
 * availability.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Authorization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers
{
    public class AssetCITypeFormAttributesController : AttributeDefinitionsController<DTO.CMDB.AttributeDefinition.Queries.GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// Stored here because the base receives only the CI client, while AssignAttribute must
        /// also query asset attributes.
        /// </summary>
        private CIAttributeClient ciAttributeClient;
        private AssetAttributeClient assetAttributeClient;

        public AssetCITypeFormAttributesController(IStringLocalizer<SharedResource> localizer, CIAttributeClient ciAttributeClient, AssetAttributeClient assetAttributeClient,
             TranslationService translationService, ApiContext apiContext, NotificationService notificationService, IMemoryCache cache, IMapper mapper)
                : base(localizer, ciAttributeClient, translationService, apiContext, notificationService, cache, mapper, businessObject: null)
        {
            this.ciAttributeClient = ciAttributeClient;
            this.assetAttributeClient = assetAttributeClient;
        }

        #region AttributeDefinitions

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> Create()
        {
            // Forbid happens only when both permissions are missing; either one is enough to
            // continue.
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) &&
                !User.HasPermission(PermissionCode.FullAccessToAssetAttributes))
                return Forbid();

            return await base.Create();
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> Create(AttributeDefinitionFormVM model)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) &&
                !User.HasPermission(PermissionCode.FullAccessToAssetAttributes))
                return Forbid();

            return await base.Create(model);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> Edit(Guid id)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) &&
                !User.HasPermission(PermissionCode.FullAccessToAssetAttributes))
                return Forbid();

            return await base.Edit(id);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) &&
                !User.HasPermission(PermissionCode.FullAccessToAssetAttributes))
                return Forbid();

            return await base.Edit(model);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> Remove(Guid id)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) &&
                !User.HasPermission(PermissionCode.FullAccessToAssetAttributes))
                return Forbid();

            return await base.Remove(id);
        }
        #endregion

        #region FormAttributes

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeid = null, Guid? activeTabId = null, string controllerName = null)
        {
            // The form-attribute actions use a different pair: CI attributes or CMDB
            // configuration, not asset attributes.
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
            {
                return Forbid();
            }

            // Loads the asset/CI type named by parentId to find out which attribute catalogs it
            // accepts.
            var type = await apiContext.AssetCITypes.GetAsync(parentId);
            var model = new SelectAttributeFormVM { Attributes = new List<AttributeDefinitionVM>(), ControllerName = controllerName };
            // AwailableForAssetCI is compared as an int against the AssetCIType values. Asset
            // gives asset attributes only, ConfigurationItem gives CI attributes only, and
            // AssetAndConfigurationItem passes both checks, so asset attributes come first and CI
            // attributes follow. Any other value leaves the list empty, and the partial view is
            // still returned.
            if (type.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.Asset || type.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem)
            {
                // Each client's DTO list is mapped to AttributeDefinitionVM before it is appended,
                // so both catalogs reach the view in the same shape.
                model.Attributes.AddRange(this.mapper.Map<List<AttributeDefinitionVM>>(await this.assetAttributeClient.GetAllAsync()));
            }
            if (type.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.ConfigurationItem || type.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem) 
            {
                model.Attributes.AddRange(this.mapper.Map<List<AttributeDefinitionVM>>(await this.ciAttributeClient.GetAllAsync()));
            }
            // Returns a partial view, so only the selection fragment is rendered.
            return PartialView(model);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            // Unlike the GET overload, the POST overload leaves all processing to the base after
            // the permission check.
            return await base.AssignAttribute(model, index);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        [HttpPost]
        public override async Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            // All arguments, including tabOrder's empty-string default, are forwarded unchanged.
            return await base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            return await base.RemoveAttribute(formAttributeId);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> SelectDefaultValue(Guid id)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            return await base.SelectDefaultValue(id);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            return await base.SelectDefaultValue(model);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override async Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        {
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            return await base.SelectControlOptions(id, ControlOptions);
        }

        [MarkedAsSecured(note: "Needs revisit")]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            // This synchronous override runs the same permission check without awaiting anything.
            if (!User.HasPermission(PermissionCode.FullAccessToCIAttributes) && !User.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
                return Forbid();

            return base.SelectControlOptions(model);
        }
        #endregion
    }
}
