/*
 * Shows the hardware issuances report as a grid. Index renders the grid definition with the
 * optional viewDefinitionId, and All supplies the rows.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement;
using Pelbefen.Web.Console.Models.AssetManagement.Reports;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Controllers
{
	public class HardwareIssuancesReportController : BaseHorizonController
	{
		public HardwareIssuancesReportController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
			: base(apiContext, notifficationService, mapper)
		{
		}

		public Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			return GridResult(new HardwareIssuanceReportItemListGridVM(), viewDefinitionId);
		}

		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			// The current request is handed to the report client, and each returned item is
			// wrapped in HardwareIssuanceReportItemVM. ToDataSourceResult then applies the grid's
			// paging, sorting and filtering in memory.
			var response = await apiContext.ReportDefinitionsClient.GetHardwareIssuancesReport(this.Request);
			var models = response.Select(x => new HardwareIssuanceReportItemVM(x)).ToList();
			return Json(models.ToDataSourceResult(request));
		}
	}
}
