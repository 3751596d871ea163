/*
 * Specializes the generic attribute-definition controller for configuration items. The constructor
 * fixes the business object type to ConfigurationItem and supplies a CI attribute client, and each
 * action delegates to the base implementation. Managing the definitions themselves (create, edit,
 * remove) requires the full CI-attributes permission through attributes. Actions that shape a CI
 * form's attribute layout check in code that the user either can edit configuration items or has
 * that full permission, and answer Forbid otherwise. These cover saving attributes, assigning or
 * removing one, default values and control options. Listing goes through the base All unchanged.
 */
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
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;

using Pelbefen.Web.ApiClient.Client;
using AutoMapper;

namespace Pelbefen.Web.Console.Controllers
{
    public class CIAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        public CIAttributesController(
            IStringLocalizer<SharedResource> localizer,
            CIAttributeClient attributeClient,
            TranslationService translationService,
            ApiContext apiContext,
            NotificationService notificationService,
            IMemoryCache memoryCache,
            IMapper mapper
        ) : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, BusinessObjectType.ConfigurationItem)
        {

        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        public Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            // Renders the CI definition grid; a null viewDefinitionId is passed as is to the base
            // grid result.
            return GridResult(new CIAttributeDefinitionGridVM(), viewDefinitionId);
        }
        /// <summary>
        /// Adds no checks of its own and returns whatever the base listing produces for the
        /// optional data type filter.
        /// </summary>
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            var res = await base.All(request, dataType);
            return res;
        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        [MarkedAsSecured("Needs revisit")]
        public override Task<IActionResult> Create()
        {
            return base.Create();
        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        [MarkedAsSecured("Needs revisit")]
        public override Task<IActionResult> Create(AttributeDefinitionFormVM model)
        {
            return base.Create(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        [MarkedAsSecured("Needs revisit")]
        public override Task<IActionResult> Edit(Guid id)
        {
            return base.Edit(id);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        [MarkedAsSecured("Needs revisit")]
        public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            return base.Edit(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToCIAttributes)]
        [MarkedAsSecured("Needs revisit")]
        public override Task<IActionResult> Remove(Guid id)
        {
            return base.Remove(id);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> SaveAttributes(Guid parentId, Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
        {
            // Either permission is enough: a user who may edit configuration items can change a
            // form's attributes without full access to attribute definitions. The same
            // two-permission check opens every override below. It runs before the base call, so
            // nothing is saved when it fails.
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            // tabOrder defaults to an empty string when the form does not post it.
            return await base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.AssignAttribute(model, index);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> RemoveAttribute(Guid formAttributeId)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.RemoveAttribute(formAttributeId);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> SelectDefaultValue(Guid id)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.SelectDefaultValue(id);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.SelectDefaultValue(model);
        }

        [MarkedAsSecured("Needs revisit")]
        public override async Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return await base.SelectControlOptions(id, ControlOptions);
        }

        [MarkedAsSecured("Needs revisit")]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem) && !User.HasPermission(PermissionCode.FullAccessToCIAttributes))
            {
                return Forbid();
            }
            return base.SelectControlOptions(model);
        }
    }
}
