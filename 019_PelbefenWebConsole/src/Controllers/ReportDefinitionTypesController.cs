/*
 * Looks up a report definition type by id through the API client and returns only its report type.
 * No other fields of the definition are sent back.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using System;

namespace Pelbefen.Web.Console.Controllers
{
    public class ReportDefinitionTypesController : BaseHorizonController
    {
        public ReportDefinitionTypesController(ApiContext apiContext, NotificationService notifficationService, AutoMapper.IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
        }
        public async Task<IActionResult> GetReportType(Guid reportDefinitionTypeId)
        {
            var reportDefinitionType = await apiContext.ReportDefinitionTypesClient.GetAsync(reportDefinitionTypeId);
            // The value is wrapped in an anonymous object, so the 200 response is JSON with a
            // single ReportType property.
            return Ok(new { ReportType = reportDefinitionType.ReportType });
        }
    }
}
