/*
 * Exposes the shared attribute-definition console actions for organization persons. The
 * constructor fixes the business object type to OrganizationPerson and supplies the
 * organization-person attribute client, so every call routed to the base controller works on that
 * object type. Each override forwards its arguments to the base implementation unchanged. What an
 * override adds is its permission attribute, so this class is where the access rules for this
 * object type are set.
 */
using System.Threading.Tasks;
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
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Controllers
{
    public class OrganizationPersonAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// The dependencies go straight to the base constructor. The trailing
        /// BusinessObjectType.OrganizationPerson is the only value this class chooses itself, and
        /// it ties the inherited behaviour to organization persons.
        /// </summary>
        public OrganizationPersonAttributesController(IStringLocalizer<SharedResource> localizer, OrganizationPersonAttributeClient attributeClient, TranslationService translationService, ApiContext apiContext, NotificationService notificationService, IMemoryCache memoryCache, IMapper mapper) : base(localizer, attributeClient, translationService, apiContext, notificationService, memoryCache, mapper, BusinessObjectType.OrganizationPerson)
        {
        }

        /// <summary>
        /// Passes the Kendo grid request and the optional data type code to the base unchanged,
        /// with a null dataType forwarded as null.
        /// </summary>
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            return await base.All(request, dataType);
        }

        /// <summary>
        /// Asks the base GetAll for only the Bit-typed attribute definitions. The enum is cast to
        /// int? because GetAll takes the same nullable numeric data type code that All receives as
        /// dataType.
        /// </summary>
        public async Task<IActionResult> GetAllBitAttributes()
        {
            return await base.GetAll((int?)AttributeDataType.Bit);
        }

        #region Do not open CRUD-operations for the end users

        /// <summary>
        /// Opening the create form needs only AccessToPreviewAttributeList, while posting the form
        /// in the next action requires FullAccessToAttributes. Edit keeps the same split between
        /// its form and its post.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewAttributeList)]
        public override Task<IActionResult> Create()
        {
            return base.Create();
        }

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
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
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
        public override Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            return base.Edit(model);
        }

        /// <summary>
        /// Deleting a definition requires FullAccessToAttributes, the same permission as the
        /// posting Create and Edit actions.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.FullAccessToAttributes)]
        public override Task<IActionResult> Remove(Guid id)
        {
            return base.Remove(id);
        }

        #endregion


        #region Attribute Assignments


        /// <summary>
        /// Every action in this region checks AccessToPreviewOrganizationPersonList rather than an
        /// attribute permission. Assigning, removing and configuring attributes on an organization
        /// person therefore follows access to the organization-person list, not the attribute
        /// permissions above.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> SaveAttributes(System.Guid parentId, System.Guid? parentAttributeId, [FromForm] List<FormAttributeVM> Attributes, string returnUri, int? attributeAlignmentType, string tabOrder = "")
        {
            return base.SaveAttributes(parentId, parentAttributeId, Attributes, returnUri, attributeAlignmentType, tabOrder);
        }

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> AssignAttribute(System.Guid parentId, System.Guid? parentAttributeId = null, System.Guid? activeTabId = null, string controllerName = null)
        {
            return base.AssignAttribute(parentId, parentAttributeId, activeTabId, controllerName);
        }

        /// <summary>
        /// Posts the selected attribute together with the index the form sent, both forwarded
        /// unchanged.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            return base.AssignAttribute(model, index);
        }

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> RemoveAttribute(System.Guid formAttributeId)
        {
            return base.RemoveAttribute(formAttributeId);
        }

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> SelectDefaultValue(System.Guid id)
        {
            return base.SelectDefaultValue(id);
        }

        /// <summary>
        /// Receives the posted default-value form, the counterpart of the id-based overload above.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            return base.SelectDefaultValue(model);
        }

        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override Task<IActionResult> SelectControlOptions(System.Guid id, string ControlOptions)
        {
            return base.SelectControlOptions(id, ControlOptions);
        }

        /// <summary>
        /// Unlike the other overrides, this post is synchronous and returns the base result
        /// directly, with no Task.
        /// </summary>
        [MarkedAsSecured("Needs revisit")]
        [AuthorizePolice(PermissionCode.AccessToPreviewOrganizationPersonList)]
        public override IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            return base.SelectControlOptions(model);
        }

        #endregion

    }

}
