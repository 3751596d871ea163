/*
 * Serves JSON data for the issue grids and report charts. Each action builds a query object from
 * its request parameters and sends it, together with the current HTTP request, to an
 * `apiContext.Issues` call. The list actions map each returned DTO to a view model, turn the
 * response into a data source result and translate it before serializing. The report actions pass
 * report options through and translate only the category labels, or nothing at all.
 */
using System.Text.Json;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Options;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using ValueType = System.ValueType;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllForList([DataSourceRequest] DataSourceRequest request, 
        Guid? costCenterId = null, 
        Guid? issueTypeId = null, 
        Guid? parentIssueId = null, 
        Guid? childIssueId = null)
    {
        // Each optional filter is copied into the query as given, so an omitted one is sent as
        // null.
        var response = await apiContext.Issues.GetAllForList(Request, new GetIssueListInlineListQuery
        {
            IssueTypeId = issueTypeId,
            ParentIssueId = parentIssueId,
            ChildIssueId = childIssueId,
            CostCenterId = costCenterId
        });

        // Mapping happens before translation, so `Translate` works on the `IssueListInlineVM`
        // objects rather than the raw DTOs.
        var result = response.ToDataSourceResult(dto => new IssueListInlineVM(dto));
        await result.Translate(translationService);
        return Json(result);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllIssueRelatedIssueForList([DataSourceRequest] DataSourceRequest request, 
        Guid? parentIssueId = null, 
        Guid? childIssueId = null,
        Guid? issueTypeSystemCode = null)
    {
        // Unlike `AllForList`, this query has no cost-center or issue-type id filter; it filters
        // by the issue type system code instead.
        var response = await apiContext.Issues.GetAllIssueRelatedIssueForList(Request, new GetIssueRelatedIssueInlineListQuery
        {
            ParentIssueId = parentIssueId,
            ChildIssueId = childIssueId,
            IssueTypeSystemCode = issueTypeSystemCode
        });

        // The same map-then-translate order as in `AllForList`, here with `IssueRelatedIssueVM`.
        var result = response.ToDataSourceResult(dto => new IssueRelatedIssueVM(dto));
        await result.Translate(translationService);
        return Json(result);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllReportData([DataSourceRequest] DataSourceRequest request,
        bool includeCostCenters = false,
        bool includeAssigneePersons = false,
        string categoryField = "",
        string field = "",
        AggregateFunctionType aggregateFunctionType = default,
        string metricsItem = "Issue",
        string condition = "",
        double? conditionValue = null,
        Pelbefen.Shared.Reports.Aggregate dateAggregate = default,
        ChartType? chartType = null)
    {
        // Model binding can still yield null despite the defaults, and the `Contains` checks below
        // would throw on null, so both fields are reset to empty.
        if (categoryField == null) categoryField = "";
        if (field == null) field = "";
        // The related data is also requested when the chart refers to it by name. For example,
        // `categoryField` "CostCenters.Name" sets `incCostCenters` to true even if
        // `includeCostCenters` is false.
        bool incCostCenters = includeCostCenters || categoryField.Contains("CostCenters") || field.Contains("CostCenters");
        bool incPersons = includeAssigneePersons || categoryField.Contains("AssigneePersons") || field.Contains("AssigneePersons");
        // The check is exact and case-sensitive, so any value other than "Issue", even "issue",
        // counts as field metrics.
        bool isFieldMetrics = metricsItem != "Issue";

        var query = new GetIssueReportDataListQuery
        {
            ChartCategoryField = categoryField,
            ChartField = field,
            Type = aggregateFunctionType,
            MetricsItem = metricsItem,
            Condition = condition,
            ConditionValue = conditionValue,
            DateAggregate = dateAggregate,
            ChartType = chartType
        };
        var response = await apiContext.Issues.GetReportData(Request, query, incCostCenters, incPersons, isFieldMetrics);

        // Category labels are translated in place on the response items before it is wrapped, so
        // the chart shows the translated text.
        foreach (var item in response.Content)
        {
            item.CategoryField = await translationService.Translate(item.CategoryField);
        }
        
        // No view-model mapping happens here; the report DTOs are serialized as returned.
        return Json(response.ToDataSourceResult());
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> GetDynamicReportData([DataSourceRequest] DataSourceRequest request,
        Guid reportType,
        int? aggregateField,
        int? subAggregateField)
    {
        // The API result is returned directly, with no data source wrapping and no translation.
        var result = await apiContext.Issues.GetDynamicReportData(Request, reportType, aggregateField, subAggregateField);

        return Json(result);
    }
}
