/*
 * Supplies grid data, a selection dialog and single-record lookup for warehouse inventory
 * relations, without changing any data. The three list actions differ only in how they scope the
 * API query, and each wraps the DTOs in the same relation view model. The selection pair renders a
 * grid in a partial view and, on post, returns the chosen ids as JSON without storing them.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.Console.Controllers
{
	[Authorize]
	[AuthorizePolice(ModulePermission.AssetManagement)]
	public class WarehouseInventoryRelationsController : FileUploadController
	{
		private readonly IStringLocalizer<WarehousesController> _localizer;
		private readonly IStringLocalizer<SharedResource> sharedLocalizer;
		private readonly TranslationService translationService;
		private IHtmlLocalizer<SharedResource> _sharedLocalizer;

		public WarehouseInventoryRelationsController(
			IStringLocalizer<WarehousesController> localizer,
			IStringLocalizer<SharedResource> sharedLocalizer,
			IHtmlLocalizer<SharedResource> _sharedLocalizer,
			ApiContext apiContext,
			TranslationService translationService,
			NotificationService notificationService,
			IMapper mapper) : base(apiContext, notificationService, mapper, null)
		{
			_localizer = localizer;
			this.sharedLocalizer = sharedLocalizer;
			this.translationService = translationService;
			this._sharedLocalizer = _sharedLocalizer;
		}

		public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, bool onlyNonAssetProducts = false, Guid? warehouseInventoryId = null)
		{
			// Both filters are passed by name to the API client with the current HTTP request;
			// when the query string omits them, the defaults of all products and no inventory
			// apply.
			var response = await apiContext.WarehouseInventoryRelations.GetAllAsync(HttpContext.Request, onlyNonAssetProducts: onlyNonAssetProducts, warehouseInventoryId: warehouseInventoryId);
			return Json(response.ToDataSourceResult(dto => new WarehouseInventoryRelationVM(dto)));
		}
		public async Task<IActionResult> AllForInventory(Guid warehouseInventoryId, [DataSourceRequest] DataSourceRequest request)
		{
			var response = await apiContext.WarehouseInventoryRelations.GetAllForInventoryAsync(warehouseInventoryId, HttpContext.Request);
			return Json(response.ToDataSourceResult(dto => new WarehouseInventoryRelationVM(dto)));
		}

		public async Task<IActionResult> AllForLocation(Guid warehouseInventoryLocationId, [DataSourceRequest] DataSourceRequest request)
		{
			var response = await apiContext.WarehouseInventoryRelations.GetAllForLocationAsync(warehouseInventoryLocationId, HttpContext.Request);
			return Json(response.ToDataSourceResult(dto => new WarehouseInventoryRelationVM(dto)));
		}

		public async Task<IActionResult> Select(Guid? viewDefinitionId, bool onlyNonAssetProducts = false)
		{
			// The selection grid is always built with no inventory filter; only the asset-product
			// flag is carried over from the query.
			var grid = new WarehouseInventoryRelationSelectGridVM("SelectionGrid", onlyNonAssetProducts: onlyNonAssetProducts, warehouseInventoryId: null);
			// When viewDefinitionId is null or GetViewDefinition returns null, a
			// default-constructed definition is used, so the grid always has one.
			grid.SelectedViewDefinition = await GetViewDefinition(viewDefinitionId) ?? new();

			return PartialView(new SelectItemsFormVM()
			{
				Grid = grid,
				ViewDefinitionId = viewDefinitionId,
			});
		}

		[HttpPost]
		public async Task<IActionResult> Select(SelectItemsFormVM model)
		{
			if (!ModelState.IsValid)
			{
				return await JsonNotSucceedPartial(nameof(Select), model);
			}
			// Nothing is persisted here; the posted selection is echoed back as ids alongside
			// success=true.
			return Json(new
			{
				success = true,
				ids = model.SelectedItems,
			});
		}

		[HttpGet]
		public async Task<IActionResult> GetById(Guid id)
		{
			var response = await apiContext.WarehouseInventoryRelations.GetAsync(id);
			// The DTO from the API is serialized as-is, with no view-model mapping.
			return Json(response);
		}
	}
}
