/*
 * Connects the shared attribute-definition controller logic to license inventory records. The
 * constructor passes a LicenseInventoryAttributeClient and BusinessObjectType.LicenseInventory to
 * the base, and every action override calls the base method with the same arguments. The overrides
 * add nothing but attributes: all of them except All carry MarkedAsSecured and AuthorizePolice
 * with PermissionCode.FullAccessToCIAttributes. Routing, views and API calls therefore all come
 * from AttributeDefinitionsController.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Http;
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

namespace Pelbefen.Web.Console.Controllers
{
    public class LicenseInventoryAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// The BusinessObjectType argument fixes the kind of business object the base controller
        /// works on. Changing it or the client type moves every action here onto different data.
        /// </summary>
        public LicenseInventoryAttributesController(IStringLocalizer<SharedResource> localizer, LicenseInventoryAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notifficationService, IMemoryCache memoryCache, IMapper mapper)
            : base(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.LicenseInventory)
        {
        }

        /// <summary>
        /// This is the only override without the MarkedAsSecured and AuthorizePolice pair, so
        /// listing is left out of the FullAccessToCIAttributes requirement that the other actions
        /// declare.
        /// </summary>
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
           => await base.All(request, dataType);

        /// <summary>
        /// Create, Edit and SelectDefaultValue come as pairs: one overload takes an id or no
        /// argument, the other takes a form model. Each overload needs its own attributes, because
        /// they are separate actions.
        /// </summary>
        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> Create() => base.Create();

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> Create(AttributeDefinitionFormVM model) => base.Create(model);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> Edit(Guid id) => base.Edit(id);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> Edit(AttributeDefinitionFormVM model) => base.Edit(model);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> Remove(Guid id) => base.Remove(id);

        #region Attributes

        /// <summary>
        /// The parameter name Attributes, capitalised as it is, is the key that model binding looks
        /// for in the posted form. Renaming it would leave the list empty unless the form fields
        /// change too.
        /// </summary>
        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
            => base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);

        /// <summary>
        /// Only parentId is required. Callers may omit the other arguments, which default to null
        /// and go to the base unchanged.
        /// </summary>
        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string? controllerName = null)
            => base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
            => base.AssignAttribute(model, index);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> RemoveAttribute(Guid formAttributeId) => base.RemoveAttribute(formAttributeId);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> SelectDefaultValue(Guid id) => base.SelectDefaultValue(id);

        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
            => base.SelectDefaultValue(model);

        /// <summary>
        /// ControlOptions is bound by name from the request, so its spelling has to match what the
        /// client sends.
        /// </summary>
        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions) => base.SelectControlOptions(id, ControlOptions);

        /// <summary>
        /// Unlike the other actions, this overload is synchronous. The base result is returned
        /// directly, with no awaiting.
        /// </summary>
        [MarkedAsSecured]
        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model) => base.SelectControlOptions(model);

        #endregion Attributes
    }
}
