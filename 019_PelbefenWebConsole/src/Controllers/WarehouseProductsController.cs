/*
 * Backs the warehouse product screens: an index partial, a grid feed drawn from the general
 * product API, and a per-product document list. The feed loads localization settings on each call
 * and hands the user's available languages to every product row.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Warehouse;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;

namespace Pelbefen.Web.Console.Controllers
{
	[Authorize]
	[AuthorizePolice(ModulePermission.AssetManagement)]
	public class WarehouseProductsController : FileUploadController
	{
		private readonly IStringLocalizer<ProductsController> _localizer;
		private readonly IStringLocalizer<SharedResource> sharedLocalizer;
		private readonly TranslationService translationService;
		private IHtmlLocalizer<SharedResource> _sharedLocalizer;

		public WarehouseProductsController(
			IStringLocalizer<ProductsController> localizer,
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


		[AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToPreviewWarehouseProductList)]
		public IActionResult Index()
		{
			return PartialView();
		}

		public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request)
		{
			var response = await apiContext.Products.GetAllAsync(HttpContext.Request);

			// Loaded once per request after the product query and shared by every row of the
			// result.
			var localizationSettings = await translationService.GetLocalizationSettings();
			return Json(response.ToDataSourceResult(dto => new ProductVM(dto, localizationSettings.UserAvalaibleLanguages)));
		}

		public async Task<IActionResult> Documents(Guid productId)
		{
			// A new Guid.NewGuid() is passed as the grid's second identifier, so each call gets a
			// different value; InitializedGridReport completes before the partial view receives
			// the model.
			var model = new WarehouseDocumentListGridVM(sharedLocalizer, productId, Guid.NewGuid());
			await InitializedGridReport<WarehouseDocumentListGridVM>(model);
			return PartialView(model);
		}
	}
}
