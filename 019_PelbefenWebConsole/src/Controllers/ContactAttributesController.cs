/*
 * Routes contact attribute definition pages through a shared generic attribute-definition
 * controller by handing it a contact-specific API client and the Contact business object type.
 * Every action here forwards its arguments unchanged to the base implementation, so all behaviour
 * comes from the base class. The overrides exist to attach permission attributes per action:
 * defining, editing and removing attribute definitions require the rule-definitions permission,
 * while arranging attributes on forms requires the data-file-import permission.
 */
using AutoMapper;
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
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    public class ContactAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// Passes BusinessObjectType.Contact as a fixed constructor argument, so every inherited
        /// action runs against the contact type without callers supplying it.
        /// </summary>
        public ContactAttributesController(IStringLocalizer<SharedResource> localizer, ContactAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notificationService, IMemoryCache memoryCache, IMapper mapper)
            : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, BusinessObjectType.Contact)
        { }

        /// <summary>
        /// Forwards the Kendo grid request and the optional dataType to the base. No permission
        /// attribute is declared on this override, unlike the other actions.
        /// </summary>
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType) => await base.All(request, dataType);


        /// <summary>
        /// This parameterless overload serves the create form, and the overload that takes the view
        /// model receives the posted form. Both carry the same permission attribute.
        /// </summary>
        [MarkedAsSecured("Needs revisit", default(PermissionCode))]
        [AuthorizePolice(PermissionCode.FullAccessToCMDBRuleDefinitions)]
        public override Task<IActionResult> Create() => base.Create();


		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBRuleDefinitions)]
		public override Task<IActionResult> Create(AttributeDefinitionFormVM model) => base.Create(model);


		/// <summary>
		/// Edit has the same split: the Guid overload takes the id of the definition to load, and
		/// the model overload takes the posted changes.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBRuleDefinitions)]
		public override Task<IActionResult> Edit(Guid id) => base.Edit(id);


		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBRuleDefinitions)]
		public override Task<IActionResult> Edit(AttributeDefinitionFormVM model) => base.Edit(model);


		/// <summary>
		/// Removing a definition requires the same rule-definitions permission as creating and
		/// editing it.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBRuleDefinitions)]
		public override Task<IActionResult> Remove(Guid id) => base.Remove(id);


		/// <summary>
		/// Form-attribute actions from here down use the data-file-import permission instead.
		/// Attributes binds from the posted form, and tabOrder falls back to an empty string when
		/// it is not posted.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "") => base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder );


		/// <summary>
		/// The optional arguments default to null and are passed on as they are, so the base
		/// decides what a missing parent attribute, tab or controller name means.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
        public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string? controllerName = null) => base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);


		/// <summary>
		/// index is passed together with the posted selection model.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index) => base.AssignAttribute(model, index);


		/// <summary>
		/// formAttributeId is forwarded unchanged to the base.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> RemoveAttribute(Guid formAttributeId) => base.RemoveAttribute(formAttributeId);


		/// <summary>
		/// The Guid overload and the model overload follow the same pattern as Create and Edit.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> SelectDefaultValue(Guid id) => base.SelectDefaultValue(id);


		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model) => base.SelectDefaultValue(model);


		/// <summary>
		/// ControlOptions is taken as a raw string and forwarded to the base.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions) => base.SelectControlOptions(id, ControlOptions);


		/// <summary>
		/// Unlike the other actions, this overload is synchronous and returns IActionResult
		/// directly, because that is the signature of the base method it overrides.
		/// </summary>
		[MarkedAsSecured("Needs revisit", default(PermissionCode))]
		[AuthorizePolice(PermissionCode.FullAccessToCMDBDataFileImport)]
		public override  IActionResult SelectControlOptions(FormAttributeControlOptionsVM model) => base.SelectControlOptions(model);
    }
}
