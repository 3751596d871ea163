/*
 * Serves the CMDB module's landing page and the JSON data behind its built-in report grids and
 * charts. The class attribute admits only users holding the CMDB module permission, and Index then
 * also requires some CMDB permission before it builds the navigation model from the current user.
 * AllBuiltInReportData looks up the report definition type by its system code, then uses the
 * integer report type to pick which Assets API call to make. It wraps the result as a Kendo data
 * source result. Both actions read only the injected localizer and API context.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using System.Text.Encodings.Web;

namespace Pelbefen.Web.Console.Controllers
{
    [AuthorizePolice(ModulePermission.CMDB)]
    public class CMDBController : Controller
    {
        /// <summary>
        /// Used only to localize the navigation view model built in Index.
        /// </summary>
        private readonly IStringLocalizer<CMDBController> _localizer;
        /// <summary>
        /// Gives access to the typed API clients: report definition types for the lookup and Assets
        /// for the data.
        /// </summary>
        private readonly ApiContext apiContext;

        public CMDBController(IStringLocalizer<CMDBController> localizer, ApiContext apiContext)
        {
            _localizer = localizer;
            this.apiContext = apiContext;
        }

        [MarkedAsSecured("This action is secured internally.")]
        public IActionResult Index()
        {

            // Runs in addition to the class-level module check, so a user who passes that policy
            // but holds no CMDB permission still gets Forbid.
            if (!User.HasAnyCMDBPermission())
            {
                return Forbid();
            }

            // The view model receives the user principal, so the navigation it shows follows that
            // user's claims.
            return View(new CMDBNavigationVM(_localizer, User));
        }

        #region Report Data


        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllReportData([DataSourceRequest] DataSourceRequest request,
            string? categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.None,
               string metricsItem = "ConfigurationItem", string condition = "", double? conditionValue = null)
        {


            return Json(new { ok = false });

        }


        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllBuiltInReportData([FromQuery] string duplicateBy, [DataSourceRequest] DataSourceRequest request, Guid reportType, int? aggregateField, int? subAggregateField,
            string? categoryField = "", string field = "", AggregateFunctionType aggregateFunctionType = AggregateFunctionType.None,
            string metricsItem = "ConfigurationItem", string condition = "", double? conditionValue = null)
        {
            var client = apiContext.Assets;

            // The Guid is a system code, not a row id; the returned DTO's integer ReportType
            // drives the switch below.
            ReportDefinitionTypeDto reportTypeDto = await apiContext.ReportDefinitionTypesClient.GetBySystemCodeAsync(reportType);

            // Cases compare against ReportTypeEnum values cast to int, so the DTO's number must
            // match the enum's underlying values.
            switch (reportTypeDto.ReportType)
            {
                // Each of the three pivot types sends its enum name as the metric identifier,
                // together with the current HTTP request and all category, field, aggregate and
                // condition filters unchanged.
                case (int)ReportTypeEnum.PivotCounterOfAttributeValue:
                    var resultPivotCounterOfAttributeValue = await client.GetMetricData(ReportTypeEnum.PivotCounterOfAttributeValue.ToString(), Request, categoryField, field, aggregateFunctionType, metricsItem, condition, conditionValue);
                    return Json(resultPivotCounterOfAttributeValue.ToDataSourceResult());
                case (int)ReportTypeEnum.PivotCounterOfAttributeValueChanged:
                    var resultPivotCounterOfAttributeValueChanged = await client.GetMetricData(ReportTypeEnum.PivotCounterOfAttributeValueChanged.ToString(), Request, categoryField, field, aggregateFunctionType, metricsItem, condition, conditionValue);
                    return Json(resultPivotCounterOfAttributeValueChanged.ToDataSourceResult());
                case (int)ReportTypeEnum.PivotValueChangesPerDayGrid:
                    var resultPivotValueChangesPerDayGrid = await client.GetMetricData(ReportTypeEnum.PivotValueChangesPerDayGrid.ToString(), Request, categoryField, field, aggregateFunctionType, metricsItem, condition, conditionValue);
                    return Json(resultPivotValueChangesPerDayGrid.ToDataSourceResult());
                case (int)ReportTypeEnum.CiCurrencyAttributeChange:
                    // The currency-change report uses a typed query instead, filled only from
                    // aggregateField and categoryField.
                    var request2 = new GetCiCurrencyAttributeChangeReportDataListQuery()
                    {
                        Aggregate = aggregateField,
                        ChartCategoryField = categoryField
                    };
                    // The string names the API data endpoint to call; the results come back as
                    // ReportAttributeValueChangeDto rows.
                    var result2 = await client.GetReportData<GetCiCurrencyAttributeChangeReportDataListQuery, ReportAttributeValueChangeDto>(request2, Request, "GetCiCurrencyAttributeChangeData");
                    return Json(result2.ToDataSourceResult());
                // An unrecognised report type gets an object with ok = false instead of a data
                // source result, so the grid receives no rows.
                default:
                    return Json(new { ok = false });
            }

        }




        #endregion
    }
}
