/*
 * Serves the warehouse inventory screens: an index partial view, a JSON endpoint that feeds a
 * Kendo grid with inventory rows, and three detail partial views. All data comes through the
 * injected ApiContext. The location and warehouse detail actions share one sequence: load the
 * owning record and return 404 if it is missing, then build an asset grid scoped to that id. That
 * grid is initialized with cached CMDB asset attribute definitions, relation types mapped by
 * AutoMapper and the localizers. Finally the user's default saved grid view is selected, with an
 * empty view as fallback.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    [AuthorizePolice(ModulePermission.AssetManagement)]
    public class WarehouseInventoriesController(IStringLocalizer<WarehousesController> localizer, IStringLocalizer<AssetVM> assetLocalizer, IStringLocalizer<SharedResource> sharedLocalizer, IHtmlLocalizer<SharedResource> _sharedLocalizer,
        ApiContext apiContext, TranslationService translationService, NotificationService notificationService, IMapper mapper) : FileUploadController(apiContext, notificationService, mapper)
    {
        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
        public IActionResult Index()
        {
            // Returned without a model, so the view must load its rows itself.
            return PartialView();
        }

        /// <summary>
        /// Like the other actions, this one requires the AccessToPreviewWarehouseInventoryList
        /// permission in addition to the class-level AssetManagement policy before inventory rows
        /// are returned.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, Guid? warehouseId = null,
            bool onlyNonAssetProducts = false)
        {
            // When the query string omits them, model binding leaves warehouseId null and
            // onlyNonAssetProducts false.
            var list = await apiContext.WarehouseInventories.GetAllAsync(this.HttpContext.Request, warehouseId, onlyNonAssetProducts);
            // Each inventory DTO is projected into a WarehouseInventoryListVM before the result is
            // serialized for the grid.
            var pagedResult = list.ToDataSourceResult(dto => new WarehouseInventoryListVM(dto));
            return Json(pagedResult);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
        public async Task<IActionResult> Details(Guid id)
        {
            // The grid model holds only the inventory id until InitializedGridReport fills it, so
            // that call must finish before the view renders.
            var model = new WarehouseInventoryRelationGridVM(false, id);
            await InitializedGridReport(model);

            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
        public async Task<IActionResult> DetailsForLocation(Guid warehouseInventoryLocationId)
        {
            var location = await apiContext.WarehouseInventoryLocations.GetAsync(warehouseInventoryLocationId);
            // An unknown location id ends the request here, before any relation-type or grid
            // lookups run.
            if (location == null)
            {
                return NotFound();
            }

            var relationTypeDto = await apiContext.CIRelationTypes.GetAllAsync();
            var relationTypes = mapper.Map<List<CIRelationTypeVM>>(relationTypeDto);
            // The grid name and the named location argument tie this grid to the location; the
            // warehouse action uses the same constructor with warehouseId instead.
            var grid = new AssetGridVM(true, "AssetsForWarehouseLocation", 
                warehouseInventoryLocationId: warehouseInventoryLocationId);

            // No report is attached (reportId is null), so the grid is built only from the asset
            // attribute definitions and relation types.
            await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false), relationTypes,
                reportId: null, localizer: sharedLocalizer, assetLocalizer: assetLocalizer, mapper: mapper, translationService: translationService);

            // If the saved views are [A: default, no owner; B: default, owned by a user], B's Id
            // is chosen. A null list or no match gives null.
            var customViewId = (await apiContext.UserUIViewDefinitions.GetByKeyAsync(HorizonGridKey.GridAssets))?.FirstOrDefault(x => x.IsDefault && x.UserIdentityId != null)?.Id;
            // The fallback keeps SelectedViewDefinition non-null even when no user default exists.
            grid.SelectedViewDefinition = await GetViewDefinition(customViewId) ?? new UIViewDefinitionVM();

            var model = new WarehouseInventoryListForLocationVM()
            {
                WarehouseInventoryLocationId = warehouseInventoryLocationId,
                LocationName = location.Name,
                Grid = grid
            };

            return PartialView(model);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewWarehouseInventoryList)]
        public async Task<IActionResult> DetailsForWarehouse(Guid warehouseId)
        {
            var warehouseDto = await apiContext.Warehouses.GetAsync(warehouseId);
            // A missing warehouse returns 404 before the grid is built.
            if (warehouseDto == null)
            {
                return NotFound();
            }

            var relationTypeDto = await apiContext.CIRelationTypes.GetAllAsync();
            var relationTypes = mapper.Map<List<CIRelationTypeVM>>(relationTypeDto);

            var grid = new AssetGridVM(true, "AssetsForWarehouse",
                warehouseId: warehouseId);

            await grid.Initialize(apiContext, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.Asset, false), relationTypes,
                reportId: null, localizer: sharedLocalizer, assetLocalizer: assetLocalizer, mapper: mapper, translationService: translationService);

            // Same default-view selection as the location action, keyed on the asset grid.
            var customViewId = (await apiContext.UserUIViewDefinitions.GetByKeyAsync(HorizonGridKey.GridAssets))?.FirstOrDefault(x => x.IsDefault && x.UserIdentityId != null)?.Id;
            grid.SelectedViewDefinition = await GetViewDefinition(customViewId) ?? new UIViewDefinitionVM();

            var model = new WarehouseInventoryListForWarehouseVM()
            {
                WarehouseId = warehouseId,
                WarehouseName = warehouseDto.NameTranslated,
                Grid = grid
            };

            return PartialView(model);
        }
    }
}
