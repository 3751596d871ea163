/*
 * Specializes the generic form definitions controller for the asset management module. Index
 * builds a form definition grid bound to that module and to a fixed grid name. Details adds a
 * preview permission check and then delegates unchanged to the base. Cloning is switched off in
 * this controller.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Dashboards;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Services;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public class AssetManagementFormDefinitionsController : FormDefinitionsController
    {
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        public AssetManagementFormDefinitionsController(ApiContext apiContext, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            this.sharedLocalizer = sharedLocalizer;
        }


        /// <summary>
        /// The asset-management-specific preview permission guards the grid. The module id, 55 and
        /// the grid name are passed to the grid model as given, and the model and optional view
        /// definition id go to the base GridResult.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewAssetManagementFormList)]
        public virtual Task<IActionResult> Index(Guid? viewDefinitionId)
        {
            var model = new FormDefinitionGridVM((int)MHModule.AssetManagement, 55, "GridAssetManagementFormDefinitions", sharedLocalizer);
            return GridResult(model, viewDefinitionId, null);
        }

        /// <summary>
        /// This override exists only to attach the preview permission. Its behaviour is entirely
        /// the base Details.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewAssetManagementFormList)]
        public override Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = null)
        {
            return base.Details(id, parentFormAttributeId);
        }

        /// <summary>
        /// Clone returns Forbid for every objectType and id, so form definitions cannot be cloned
        /// through this controller even though the base offers cloning.
        /// </summary>
        [MarkedAsSecured]
        public override async Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
        { 
            return Forbid();
        }
    }
}
