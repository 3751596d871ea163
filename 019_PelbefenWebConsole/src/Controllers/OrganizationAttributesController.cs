/*
 * Exposes the generic attribute-definition screens for organizations by deriving from
 * AttributeDefinitionsController with GetAttributeDefinitionListQuery and
 * BusinessObjectType.Organization. Every action hands its arguments unchanged to the base
 * implementation, so all behaviour lives there. The overrides exist to attach per-action
 * permission attributes. Creating, editing and removing definitions requires
 * PossibilityToAddOrganization. Saving, assigning, removing and configuring form attributes
 * requires FullAccessToAttributes. The listing actions carry no permission attribute in this
 * class.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The primary constructor forwards every injected service to the base and fixes the business
    /// object type the base receives to Organization.
    /// </summary>
    public class OrganizationAttributesController(IStringLocalizer<SharedResource> localizer, OrganizationAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notifficationService,
        IMemoryCache memoryCache, IMapper mapper) : AttributeDefinitionsController<GetAttributeDefinitionListQuery>(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.Organization)
    {
        /// <summary>
        /// Restates the [DataSourceRequest] binder on the parameter so the Kendo grid's paging,
        /// sorting and filtering fields bind into request for this action; dataType may be null and
        /// is passed through as is.
        /// </summary>
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType) => await base.All(request, dataType);

        /// <summary>
        /// Passes the fixed argument 0 to base.GetAll; the only difference from
        /// GetAllNumericAttributes is this number.
        /// </summary>
        public async Task<IActionResult> GetAllBitAttributes() => await base.GetAll(0);

        /// <summary>
        /// Same as GetAllBitAttributes but with the fixed argument 2.
        /// </summary>
        public async Task<IActionResult> GetAllNumericAttributes() => await base.GetAll(2);

        /// <summary>
        /// All definition-level actions (Create, Edit, Remove, GET and POST alike) share the
        /// PossibilityToAddOrganization permission.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddOrganization)]
        public override async Task<IActionResult> Create() => await base.Create();

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddOrganization)]
        public override async Task<IActionResult> Create(AttributeDefinitionFormVM model) => await base.Create(model);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddOrganization)]
        public override async Task<IActionResult> Edit(Guid id) => await base.Edit(id);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddOrganization)]
        public override async Task<IActionResult> Edit(AttributeDefinitionFormVM model) => await base.Edit(model);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.PossibilityToAddOrganization)]
        public override async Task<IActionResult> Remove(Guid id) => await base.Remove(id);

        /// <summary>
        /// Attributes is bound from the posted form, and tabOrder falls back to an empty string
        /// when the request does not supply it.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "") => await base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);

        /// <summary>
        /// The optional identifiers and controllerName default to null and reach the base
        /// unchanged.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null) => await base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index) => await base.AssignAttribute(model, index);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> RemoveAttribute(Guid formAttributeId) => await base.RemoveAttribute(formAttributeId);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> SelectDefaultValue(Guid id) => await base.SelectDefaultValue(id);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model) => await base.SelectDefaultValue(model);

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override async Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions) => await base.SelectControlOptions(id, ControlOptions);

        /// <summary>
        /// The only synchronous override, matching a base method that returns IActionResult
        /// directly rather than a Task.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(Shared.PermissionCode.FullAccessToAttributes)]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model) => base.SelectControlOptions(model);
    }
}
