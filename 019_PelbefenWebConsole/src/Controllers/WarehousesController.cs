/*
 * Serves the warehouse pages of the console. Index builds five grid view models, flags each as
 * Deffered, initializes each through InitializedGridReport and renders them together in one view.
 * All supplies grid data by loading warehouses from the API client and wrapping each DTO in a
 * WarehouseVM. The Create and Edit GET actions render form partials. Their POST actions map the
 * form to a command with AutoMapper, send it to the API, copy API errors into ModelState, and
 * return either JSON with the re-rendered form or a success result after a notification. Remove
 * turns the API status code into 204 or 400.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Pelbefen.Web.DTO.Settings;
using Pelbefen.Web.DTO.Settings.Configuration;
using System.Net;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.DTO.Product.Queries;
using Microsoft.Extensions.Caching.Distributed;
using ApiResponse = Pelbefen.Web.ApiClient.Client.ApiResponse;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Class-level attributes apply to every action, including All, which has no warehouse
    /// permission attribute of its own.
    /// </summary>
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public class WarehousesController : FileUploadController
    {
        private readonly IStringLocalizer<WarehousesController> _localizer;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly TranslationService translationService;

        private IHtmlLocalizer<SharedResource> _sharedLocalizer;

        /// <summary>
        /// The HTML localizer parameter has the same name as the field, so it is assigned through
        /// this.
        /// </summary>
        public WarehousesController(IStringLocalizer<WarehousesController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, IHtmlLocalizer<SharedResource> _sharedLocalizer, ApiContext apiContext,
            TranslationService translationService, NotificationService notificationService, 
            IMapper mapper) : base(apiContext, notificationService, mapper, null)
        {
            this._localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            this._sharedLocalizer = _sharedLocalizer;
        }

        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Index(Guid? inventoryViewDefinitionId = null, Guid? documentsViewDefinitionId = null, Guid? productsViewDefinitionId = null, int? tabIndex = null)
        {
            var modelInventoryListGrid = new WarehouseInventoryListGridVM() { Deffered = true };
            var modelDocumentListGrid = new WarehouseDocumentListGridVM(sharedLocalizer) { Deffered = true };
            var modelProductListGrid = new WarehouseProductListGridVM(sharedLocalizer) { Deffered = true };
            var modelWarehouseListGrid = new WarehouseListGridVM() { Deffered = true };
            var modelInventoryLocationListGrid = new WarehouseInventoryLocationListGridVM() { Deffered = true };

            // Only the inventory, document and product grids take a view definition id from the
            // query string, and each id is null when omitted. The warehouse and inventory location
            // grids are initialized without one.
            await InitializedGridReport(modelInventoryListGrid, inventoryViewDefinitionId);
            await InitializedGridReport(modelDocumentListGrid, documentsViewDefinitionId);
            await InitializedGridReport(modelProductListGrid, productsViewDefinitionId);
            await InitializedGridReport(modelWarehouseListGrid);
            await InitializedGridReport(modelInventoryLocationListGrid);

            var model = new WarehousesIndexVM()
            {
                InventoryListGrid = modelInventoryListGrid,
                DocumentListGrid = modelDocumentListGrid,
                ProductListGrid = modelProductListGrid,
                WarehouseListGrid = modelWarehouseListGrid,
                InventoryLocationListGrid = modelInventoryLocationListGrid
            };
            return View(model);
        }

        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public IActionResult Warehouses()
        {
            return PartialView();
        }

        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // The client receives the whole current HttpRequest rather than the Kendo
            // DataSourceRequest bound above.
            var response = await apiContext.Warehouses.GetAllAsync(HttpContext.Request);

            // Localization settings are fetched once, and the same language list is passed to
            // every WarehouseVM built in the projection.
            var localizationSettings = await translationService.GetLocalizationSettings();
            var dataSourceResult = response.ToDataSourceResult(dto =>
            {
                return new WarehouseVM(dto, localizationSettings.UserAvalaibleLanguages);
            });

            return Json(dataSourceResult);
        }

        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            // An empty form is built for the languages available to the user, so the name can be
            // entered in each of them.
            return PartialView(new WarehouseFormVM(localizationSettings.UserAvalaibleLanguages));
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Create(WarehouseFormVM model)
        {
            // Invalid input returns before any command is mapped or sent to the API.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                // 1. Map view model to command
                var command = mapper.Map<CreateWarehouseCommand>(model);

                /// 2. execute create command

                var response = await apiContext.Warehouses.CreateAsync(command);

                // ApplyModelErrors moves errors reported by the API into ModelState, which is why
                // ModelState is checked a second time right after the call.
                ApplyModelErrors(response);


                /// 3. Check for API validation errors
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedCreatePartial(model);
                }
            }
            catch (Exception ex)
            {
                // The exception message becomes a model-level error under the empty key. Create
                // renders the "Create" view here itself and returns succeed = false with the
                // markup in responseView.
                ModelState.AddModelError("", ex.Message);
                var responseView = await this.RenderViewAsync("Create", model, true);
                return Json(new { succeed = false, responseView });
            }

            // The notification is reached only when no validation failure or exception occurred.
            // The %name% placeholder is replaced with the name's translation for the user's
            // culture, so a name translated as "North" yields "Added new warehouse North.".
            await Notify(_localizer["Added new warehouse %name%."].Value.Replace("%name%", model.Name.GetTranslation(User.GetCulture())));
            return JsonSucced();
        }

        /// <summary>
        /// Display a warehouse edit screen
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // The form is filled from the warehouse DTO fetched by id, together with the user's
            // available languages.
            var warehouseDto = await apiContext.Warehouses.GetAsync(id);


            var localizationSettings = await translationService.GetLocalizationSettings();
            return PartialView(new WarehouseFormVM(warehouseDto, localizationSettings.UserAvalaibleLanguages));
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Edit(WarehouseFormVM model)
        {
            /// 1. validate model
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // 1. Map view model to command
                var command = mapper.Map<UpdateWarehouseCommand>(model);

                /// 2. execute Update command

                var response = await apiContext.Warehouses.UpdateAsync(command, model.Id);

                ApplyModelErrors(response);

                /// 3. Check for API validation errors
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedEditPartial(model);
                }
            }
            catch (Exception ex)
            {
                // Unlike Create, Edit handles an exception through the same helper it uses for
                // validation failures.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            // As with Create, the notification is sent only on the success path, with %name%
            // replaced by the culture-specific translation.
            await Notify(_localizer["Updated warehouse %name%."].Value.Replace("%name%", model.Name.GetTranslation(User.GetCulture())));
            return JsonSucced();
        }

        /// <summary>
        /// Delete a specific warehouse
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.FullAccessToWarehouses)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var response = await apiContext.Warehouses.RemoveAsync(id);
            // Only 204 NoContent counts as success, so any other status, including 200, produces
            // an empty BadRequest.
            if (response != HttpStatusCode.NoContent)
            {
                return this.BadRequest();
            }
            return this.NoContent();
        }
    }
}
