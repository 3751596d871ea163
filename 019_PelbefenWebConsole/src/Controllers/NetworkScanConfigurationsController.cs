/*
 * Backs the network scan configuration pages with a grid index, a JSON feed for that grid, create
 * and edit form partials, and removal, all forwarding to the API client held by the base
 * controller. The grid feed loads every network definition once, builds one view model per
 * returned configuration from that shared list and the mapper, and reports the API's paging total.
 * Create and Edit posts check validity twice, first on the bound form and then after API errors
 * are applied, and send the form partial back on any failure.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.NetworkScanConfiguration;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;
using System.Net.NetworkInformation;

namespace Pelbefen.Web.Console.Controllers
{
	/// <summary>
	/// This class-level attribute covers every action below, because none of them declares its own.
	/// </summary>
	[AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
	[MarkedAsSecured("Separate permission may be needed in future", PermissionCode.None)]
	public class NetworkScanConfigurationsController : BaseHorizonController
	{
		public NetworkScanConfigurationsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
		{
		}

		public Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			return GridResult(new NetworkScanConfigurationGridVM(), viewDefinitionId);
		}

		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			var networks = await apiContext.NetworkDefinitions.GetAllAsync();
			var networkDefinitions = await apiContext.NetworkScanConfiguration.GetAllAsync(HttpContext.Request);
			List<NetworkScanConfigurationVM> networkDefinitionVMs = new List<NetworkScanConfigurationVM>();
			foreach (var item in networkDefinitions.Content)
			{
				// Every row gets the same networks list, so the network definitions are fetched
				// once per call rather than once per row.
				networkDefinitionVMs.Add(new NetworkScanConfigurationVM(item, networks, mapper));
			}
			DataSourceResult res = new DataSourceResult()
			{
				Data = networkDefinitionVMs,
				Total = networkDefinitions.Metadata.Paging.Total
			};
			return Json(res);
		}

		public IActionResult Create()
		{
			NetworkScanConfigurationFormVM model = new NetworkScanConfigurationFormVM();
			return PartialView(model);
		}

		[HttpPost]
		public async Task<IActionResult> Create(NetworkScanConfigurationFormVM model)
		{
			if (!ModelState.IsValid)
			{
				// Invalid bound input returns the form without any API call.
				return await JsonNotSucceedCreatePartial(model);
			}
			try
			{
				var res = await apiContext.NetworkScanConfiguration.CreateAsync(model.GetCreateCommand());
				ApplyModelErrors(res);
				// The second check sees whatever ApplyModelErrors added from the API response, so
				// API-side rejections also send the form back instead of success.
				if (!ModelState.IsValid)
				{
					return await JsonNotSucceedCreatePartial(model);
				}
			}
			catch (Exception ex)
			{
				// An empty key makes the exception message a form-level error rather than one
				// attached to a field.
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedCreatePartial(model);
			}
			return JsonSucced();
		}

		public async Task<IActionResult> Edit(Guid id)
		{

			var networkDefinitionDtos = await apiContext.NetworkScanConfiguration.GetAsync(id);
			NetworkScanConfigurationFormVM model = new NetworkScanConfigurationFormVM(networkDefinitionDtos);
			return PartialView(model);
		}

		[HttpPost]
		public async Task<IActionResult> Edit(NetworkScanConfigurationFormVM model)
		{
			if (!ModelState.IsValid)
			{
				return await JsonNotSucceedEditPartial(model);
			}
			try
			{
				// If the posted form has no Id, Id.Value throws inside the try, and the catch
				// shows that message on the form.
				var res = await apiContext.NetworkScanConfiguration.UpdateAsync(model.GetUpdateCommand(), model.Id.Value);
				ApplyModelErrors(res);
				if (!ModelState.IsValid)
				{
					return await JsonNotSucceedEditPartial(model);
				}
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				return await JsonNotSucceedEditPartial(model);
			}
			return JsonSucced();
		}

		public async Task<IActionResult> Remove(Guid id)
		{
			var res = await apiContext.NetworkScanConfiguration.RemoveAsync(id);

			// Only 204 No Content counts as success, so any other status, even 200, becomes a
			// bodiless 400.
			if (res.StatusCode != System.Net.HttpStatusCode.NoContent)
			{
				return BadRequest();
			}

			return NoContent();
		}
	

	}
}
