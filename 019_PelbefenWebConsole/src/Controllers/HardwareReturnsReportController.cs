/*
 * Shows the hardware returns report as a grid. Index renders the grid definition with the optional
 * viewDefinitionId, and All supplies the rows.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement;
using Pelbefen.Web.Console.Models.AssetManagement.Reports;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Controllers
{
	public class HardwareReturnsReportController : BaseHorizonController
	{
		public HardwareReturnsReportController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
			: base(apiContext, notifficationService, mapper)
		{
		}

		public Task<IActionResult> Index(Guid? viewDefinitionId)
		{
			return GridResult(new HardwareReturnReportItemListGridVM(), viewDefinitionId);
		}

		public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
		{
			// The current request goes to the report client, and each item is wrapped in
			// HardwareReturnReportItemVM. ToDataSourceResult then pages, sorts and filters the
			// list in memory.
			var response = await apiContext.ReportDefinitionsClient.GetHardwareReturnsReport(this.Request);
			var models = response.Select(x => new HardwareReturnReportItemVM(x)).ToList();
			return Json(models.ToDataSourceResult(request));
		}
	}
}
