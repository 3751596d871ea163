/*
 * Serves the partial views and JSON endpoints for inventory locations: a grid list that can be
 * narrowed to one warehouse, create and edit forms, and removal. Create and edit follow the same
 * path. The bound form model is validated, mapped with AutoMapper to a command and sent through
 * the API client, and any errors from the result are folded into ModelState. The form then comes
 * back as failed JSON, or a localized notification is posted and success returned.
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
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Warehouse;
using Pelbefen.Web.DTO.Warehouse.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.Web.Console.Controllers
{
	/// <summary>
	/// Every action needs an authenticated user with the asset-management module permission; most
	/// actions add their own permission code, while All relies on these alone.
	/// </summary>
	[Authorize]
	[AuthorizePolice(ModulePermission.AssetManagement)]
	public class WarehouseInventoryLocationsController : FileUploadController
	{
		private readonly IStringLocalizer<WarehousesController> _localizer;
		private readonly IStringLocalizer<SharedResource> sharedLocalizer;
		private readonly TranslationService translationService;
		private IHtmlLocalizer<SharedResource> _sharedLocalizer;

		public WarehouseInventoryLocationsController(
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

		[AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToPreviewWarehouseInventoryList)]
		public IActionResult Index()
		{
			return PartialView();
		}

		public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, Guid? warehouseId = null)
		{
			// The current HTTP request, not the bound DataSourceRequest, goes to the API client
			// with the optional warehouse filter, and each DTO is wrapped in a list view model.
			var response = await apiContext.WarehouseInventoryLocations.GetAllForListAsync(HttpContext.Request, warehouseId: warehouseId);
			return Json(response.ToDataSourceResult(dto => new WarehouseInventoryLocationListVM(dto)));
		}

		[AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddWarehouse)]
		public IActionResult Create()
		{
			return PartialView(new WarehouseInventoryLocationFormVM());
		}

		[HttpPost]
		[AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddWarehouse)]
		public async Task<IActionResult> Create(WarehouseInventoryLocationFormVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedCreatePartial(model);
			try
			{
				var result = await apiContext.WarehouseInventoryLocations.CreateAsync(mapper.Map<CreateWarehouseInventoryLocationCommand>(model));
				// ModelState is checked again after ApplyModelErrors, so any error added from the
				// API result sends the form back instead of reporting success.
				ApplyModelErrors(result);
				if (!ModelState.IsValid)
					return await JsonNotSucceedCreatePartial(model);
			}
			catch (Exception ex)
			{
				// The empty key makes the exception message a form-wide error; the Create view is
				// rendered to a string and returned as success=false with the HTML in response.
				ModelState.AddModelError("", ex.Message);
				var viewBody = await this.RenderViewAsync(nameof(Create), model, true);
				return Json(new
				{
					success = false,
					response = viewBody,
				});
			}
			// Reached only when no exception occurred and ModelState stayed valid; %name% is
			// replaced with the submitted name, e.g. Shelf A gives Added new inventory location
			// Shelf A.
			await Notify(_localizer["Added new inventory location %name%."].Value.Replace("%name%", model.Name));
			return JsonSucced();
		}

		[AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddWarehouse)]
		public async Task<IActionResult> Edit(Guid id)
		{
			var result = await apiContext.WarehouseInventoryLocations.GetAsync(id);
			return PartialView(new WarehouseInventoryLocationFormVM(result));
		}

		[HttpPost]
		[AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddWarehouse)]
		public async Task<IActionResult> Edit(WarehouseInventoryLocationFormVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedEditPartial(model);
			try
			{
				var result = await apiContext.WarehouseInventoryLocations.UpdateAsync(mapper.Map<UpdateWarehouseInventoryLocationCommand>(model), model.Id);
				ApplyModelErrors(result);
				if (!ModelState.IsValid)
					return await JsonNotSucceedEditPartial(model);
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedEditPartial(model);
			}
			await Notify(_localizer["Updated inventory location %name%."].Value.Replace("%name%", model.Name));
			return JsonSucced();
		}

		[AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddWarehouse)]
		public async Task<IActionResult> Remove(Guid id)
		{
			// Only 204 No Content counts as success; any other status from the API, such as 404,
			// becomes a plain 400 Bad Request.
			var resultCode = await apiContext.WarehouseInventoryLocations.RemoveAsync(id);
			if (resultCode != System.Net.HttpStatusCode.NoContent)
				return BadRequest();
			return NoContent();
		}
	}
}
