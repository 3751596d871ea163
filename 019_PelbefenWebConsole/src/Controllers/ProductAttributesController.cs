/*
 * Serves the shared attribute-definition screens for products by subclassing
 * AttributeDefinitionsController with the Product business object type and a product attribute
 * client. Every override passes its arguments unchanged to the base implementation, so listing,
 * creating, editing, removing, assigning form attributes, default values and control options all
 * run in the base class. Each write action here adds the same pair of attributes: a
 * FullAccessToCMDB permission code and a secured marker. The All list action is overridden without
 * these attributes.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class ProductAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// Fixes the business object type to Product and passes the ProductAttributeClient in the
        /// base's attribute-client slot; every other dependency is forwarded as received.
        /// </summary>
        public ProductAttributesController(IStringLocalizer<SharedResource> localizer, ProductAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notifficationService, IMemoryCache memoryCache, IMapper mapper)
            : base(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.Product)
        {
        }

        /// <summary>
        /// Forwards the Kendo grid request and the nullable dataType as they are, so the grid's
        /// paging and sorting stay the base's behaviour.
        /// </summary>
        public async override Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            return await base.All(request, dataType);
        }


        /// <summary>
        /// Create
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> Create()
        {
            return base.Create();
        }

        /// <summary>
        /// The POST Create carries the same attribute pair as the GET Create above; a new override
        /// added here needs both attributes to keep the same access rule.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
        {
            return base.Create(model);
        }

        /// <summary>
        /// Edit is overridden in two forms: one loads by id, the other takes the posted form model.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> Edit(Guid id)
        {
            return base.Edit(id);
        }

        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            return base.Edit(model);
        }

        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> Remove(Guid id)
        {
            return base.Remove(id);
        }


        /// <summary>
        /// Attributes is bound from the posted form, and tabOrder falls back to an empty string
        /// when the form omits it; both reach the base unchanged.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
        {
            return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
        }

        /// <summary>
        /// The optional parameter defaults are written out again because C# takes optional values
        /// from the type a call is made through.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string? controllerName = null)
        {
            return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
        }

        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            // index is passed through untouched; it tells the base which entry of the posted model
            // is meant.
            return base.AssignAttribute(model, index);
        }

        /// <summary>
        /// Takes a form attribute id, not an attribute definition id as Remove does.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        {
            return base.RemoveAttribute(formAttributeId);
        }


        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> SelectDefaultValue(Guid id)
        {
            return base.SelectDefaultValue(id);
        }

        /// <summary>
        /// The posted model counterpart of the GET SelectDefaultValue above, with the same
        /// attribute pair.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            return base.SelectDefaultValue(model);
        }


        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        {
            return base.SelectControlOptions(id, ControlOptions);
        }

        /// <summary>
        /// Unlike the other actions, this one is synchronous and returns IActionResult directly,
        /// matching the signature it overrides.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDB)]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            return base.SelectControlOptions(model);
        }



    }
}
