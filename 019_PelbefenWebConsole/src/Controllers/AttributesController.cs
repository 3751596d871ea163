/*
 * Backs the attribute-definitions page, which shows six definition grids: cost center, document,
 * contact, organization, person and location structure. It also provides a Kendo data source that
 * lists the control types valid for a data type. Each grid view model is created empty and then
 * filled by the base controller's grid initializer before the view is rendered. Control-type
 * labels come from the shared localizer.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.ContactAttribute;
using Pelbefen.Web.Console.Models.Core.CostCenterAttribute;
using Pelbefen.Web.Console.Models.Core.LocationStructureAttribute;
using Pelbefen.Web.Console.Models.Core.OrganizationAttribute;
using Pelbefen.Web.Console.Models.Core.PersonAttribute;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Helpers;

using System.Threading.Tasks;
using Pelbefen.Web.Console.Services;
using AutoMapper;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.Console.Controllers
{
    public class AttributesController : BaseHorizonController
    {
        /// <summary>
        /// Localizer handed to the control-type builder so that control type names are shown in the
        /// user's language.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> _localizer;

        public AttributesController(IStringLocalizer<SharedResource> localizer, ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// This one permission guards the whole page, including all six grids.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewCostCenterList)]
        public async Task<IActionResult> Index()
        {
            var model = new AttributeListVM();

            model.CostCenterAttributeDefinitionGrid = new CostCenterAttributeDefinitionGridVM();
            model.DocumentAttributeDefinitionGrid = new DocumentAttributeDefinitionGridVM();
            model.ContactAttributeDefinitionGrid = new ContactAttributeDefinitionGridVM();
            model.OrganizationAttributeDefinitionGrid = new OrganizationAttributeDefinitionGridVM();
            model.PersonAttributeDefinitionGrid = new PersonAttributeDefinitionGridVM();
            model.LocationStructureAttributeDefinitionGrid = new LocationStructureAttributeDefinitionGridVM();

            // The six grids are initialized one after another. Each must be set up before
            // View(model) so that the page renders with its grid settings.
            await InitializedGridReport(model.CostCenterAttributeDefinitionGrid);
            await InitializedGridReport(model.DocumentAttributeDefinitionGrid);
            await InitializedGridReport(model.ContactAttributeDefinitionGrid);
            await InitializedGridReport(model.OrganizationAttributeDefinitionGrid);
            await InitializedGridReport(model.PersonAttributeDefinitionGrid);
            await InitializedGridReport(model.LocationStructureAttributeDefinitionGrid);



            return View(model);
        }

        #region AjaxPopulate

        [MarkedAsSecured("Helper")]
        public async Task<JsonResult> GetControlTypes([DataSourceRequest] DataSourceRequest request, AttributeDataType dataType, int? controlType)
        {
            // The list is built from dataType alone. ToDataSourceResult then applies the Kendo
            // request's paging, sorting and filtering to it.
            List<ControlTypeVM> list = null;
            if (controlType.HasValue)
            {
                list = new AttributeControlTypesVMBuilder(_localizer).Build(dataType);
            }
            else
            {
                list = new AttributeControlTypesVMBuilder(_localizer).Build(dataType);
            }
            return Json(list.ToDataSourceResult(request));
        }

        #endregion
    }
}
