/*
 * Serves the admin screens for GSM modem configurations. Index shows a Kendo grid whose rows are
 * loaded through All. Modal partials handle create, edit and test, and a remove endpoint deletes
 * records. Each action forwards to the GSMModemConfigurations API client. Form posts return JSON:
 * either success true, or success false together with the re-rendered form HTML so the client can
 * replace the dialog content. Before saving a configuration marked as default, Create and Edit
 * first clear the default flag on every stored configuration.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
	public class GSMModemConfigurationsController : BaseHorizonController
	{
		public GSMModemConfigurationsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
			: base(apiContext, notifficationService, mapper)
		{
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewGSMModemConfigurationsList)]
		public Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			// The grid shows name, port name and speed. It also has an edit/delete column with an
			// extra Test action, and its rows come from this controller's All action over Ajax.
			var report = new GridReport<GSMModemConfigurationVM>([
				new GridDataColumn(nameof(GSMModemConfigurationVM.Name)),
				new GridDataColumn(nameof(GSMModemConfigurationVM.COMPortName)),
				new GridDataColumn(nameof(GSMModemConfigurationVM.COMPortSpeed)),
				new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
					.AddAction(new GridAction("Test", "test", "fal fa-paper-plane")),
				],
				new AjaxGridDataSource("All", "GSMModemConfigurations"),
				"GridGSMModemConfigurations");

			return GridResult(report, viewDefinitionId);
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewGSMModemConfigurationsList)]
		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			try
			{
				// The incoming request is passed to the API client and the result is mapped to
				// view models. ToDataSourceResult then applies the grid's paging, sorting and
				// filtering to the whole list in memory.
				var response = await apiContext.GSMModemConfigurations.GetAllAsync(HttpContext.Request);
				var models = mapper.Map<List<GSMModemConfigurationVM>>(response.Content);
				return Json(models.ToDataSourceResult(request));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		[AuthorizePolice(PermissionCode.PossibilityToAddGSMModemConfigurations)]
		public IActionResult Create()
		{
			// New forms start from a common serial setup: COM1 at 9600 baud, 8 data bits and 1
			// stop bit.
			GSMModemConfigurationPageVM gsm = new GSMModemConfigurationPageVM()
			{
				GSMModemConfiguration = new GSMModemConfigurationVM()
				{
					COMPortParityMode = BitParity.Parity,
					COMPortDataBitsNumber = 8,
					COMPortName = "COM1",
					COMPortStopBitsNumber = 1,
					COMPortSpeed = 9600
				}
			};
			return PartialView("Create", gsm);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToAddGSMModemConfigurations)]
		public async Task<ActionResult> Create(GSMModemConfigurationPageVM gsm)
		{
			// Invalid input is answered with the form rendered to HTML inside JSON, so the dialog
			// shows the validation messages instead of navigating away.
			if (!ModelState.IsValid)
			{
				var render = await this.RenderViewAsync("Create", gsm, true);
				return Json(new { success = false, responseText = render });
			}
			try
			{
				// Every stored configuration, not only the current default, is rewritten with
				// IsDefault false before the new one is created.
				if (gsm.GSMModemConfiguration.IsDefault)
				{
					var defaultItems = await apiContext.GSMModemConfigurations.GetAllAsync();
					foreach (var item in defaultItems)
					{
						item.IsDefault = false;
						await apiContext.GSMModemConfigurations
							.UpdateAsync(mapper.Map<UpdateGSMModemConfigurationCommand>(item), item.Id);
					}
				}

				await apiContext.GSMModemConfigurations
					.CreateAsync(mapper.Map<CreateGSMModemConfigurationCommand>(gsm.GSMModemConfiguration));
			}
			catch (Exception ex)
			{
				// An API failure becomes a form-level error in the re-rendered dialog, not an HTTP
				// error status.
				ModelState.AddModelError("", ex.Message);
				var render = await this.RenderViewAsync("Create", gsm, true);
				return Json(new { success = false, responseText = render });
			}
			return Json(new { success = true });
		}

		[AuthorizePolice(PermissionCode.PossibilityToEditGSMModemConfigurations)]
		public async Task<ActionResult> Edit(Guid id)
		{
			var model = new GSMModemConfigurationPageVM();
			var getResponse = await apiContext.GSMModemConfigurations.GetAsync(id);
			model.GSMModemConfiguration = mapper.Map<GSMModemConfigurationVM>(getResponse);
			return PartialView("Edit", model);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToEditGSMModemConfigurations)]
		public async Task<IActionResult> Edit(GSMModemConfigurationPageVM gsm)
		{
			if (!ModelState.IsValid)
			{
				var render = await this.RenderViewAsync("Edit", gsm, true);
				return Json(new { success = false, responseText = render });
			}
			try
			{
				// The loop also reaches the configuration being edited and clears its flag. The
				// update below must run last so that the posted IsDefault true is the value left
				// stored.
				if (gsm.GSMModemConfiguration.IsDefault)
				{
					var defaultItems = await apiContext.GSMModemConfigurations.GetAllAsync();
					foreach (var item in defaultItems)
					{
						item.IsDefault = false;
						await apiContext.GSMModemConfigurations
							.UpdateAsync(mapper.Map<UpdateGSMModemConfigurationCommand>(item), item.Id);
					}
				}

				await apiContext.GSMModemConfigurations
					.UpdateAsync(mapper.Map<UpdateGSMModemConfigurationCommand>(gsm.GSMModemConfiguration), gsm.GSMModemConfiguration.Id);
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				var render = await this.RenderViewAsync("Edit", gsm, true);
				return Json(new { success = false, responseText = render });
			}
			return Json(new { success = true });
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveGSMModemConfigurations)]
		public async Task<IActionResult> Remove(Guid id)
		{
			var removeResponse =
				await apiContext.GSMModemConfigurations.RemoveAsync(id);
			// Any status other than 204 No Content, including other success codes, is reported to
			// the client as 400.
			if (removeResponse != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}

			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToTestGSMModemConfigurations)]
		public IActionResult Test(Guid? id)
		{
			// The id comes from the grid's Test action; without it there is no configuration to
			// test.
			if (id == null)
			{
				return BadRequest();
			}
			var model = new TestGSMModemConfigurationPageVM()
			{
				GSMModemConfigurationId = id.Value
			};
			return PartialView(model);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToTestGSMModemConfigurations)]
		public async Task<ActionResult> Test(TestGSMModemConfigurationPageVM gsmModem)
		{
			if (!ModelState.IsValid)
			{
				var render = await this.RenderViewAsync("Test", gsmModem, true);
				return Json(new { success = false, responseText = render });
			}
			try
			{
				var command = new TestGSMModemConfigurationCommand()
				{
					GSMModemConfigurationId = gsmModem.GSMModemConfigurationId,
					TestedPhoneNumber = gsmModem.TestedPhoneNumber
				};
				var res = await apiContext.GSMModemConfigurations.TestConfiguration(command);
				// The JSON result stays success true even when the test fails. The user learns the
				// outcome only from the notification: Info for true, Error for false.
				await Notify(res ? "Ok" : "failed", res ? ResultMessageLevel.Info : ResultMessageLevel.Error);
			}
			catch (Exception ex)
			{
				ModelState.AddModelError("", ex.Message);
				var render = await this.RenderViewAsync("Test", gsmModem, true);
				return Json(new { success = false, responseText = render });
			}
			return Json(new { success = true });
		}
	}
}
