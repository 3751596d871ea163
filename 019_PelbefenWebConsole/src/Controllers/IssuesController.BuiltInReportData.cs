/*
 * Serves JSON data for issue report charts, approval grids and an issue lookup, as part of the
 * issues controller. AllBuiltInReportData resolves a report definition from its system code, picks
 * one backend report call from its type or code, and wraps the rows with Kendo's
 * ToDataSourceResult. AllApprovals and AllApprovalsForWidget load approvals for the signed-in
 * person and map each record into a view model. ValueMapper turns a set of issue ids into list
 * rows through an "Id equals any of" filter. Every method relies on the apiContext and
 * translationService fields declared elsewhere in the class, and forwards the current HTTP request
 * to the API client where the call takes it.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.Net.Http.Headers;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Core;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Returns the rows for one built-in report as JSON. The branches are tried top to bottom,
        /// and the first match returns, so the order matters when two conditions could match the
        /// same definition. The results are converted with ToDataSourceResult() without the
        /// DataSourceRequest argument, unlike AllApprovals, which passes it. The aggregate, unit
        /// and column arguments reach only the branches that use them.
        /// </summary>
        [MarkedAsNotSecured("Some parameters can return unsecured data", SecurityRisk.Low)]
        public async Task<JsonResult> AllBuiltInReportData(
            [DataSourceRequest] DataSourceRequest request,
            Guid reportType,
            Int32? aggregateField,
            Int32? subAggregateField,
            EReportUnitType unitType,
            String unitTypeMask,
            string categoryField,
            string chartField,
            string worklogColumn,
            Guid scheduleDefinitionId)
        {
            // The reportType Guid is a system code. The definition it resolves supplies both the
            // integer ReportType and the SystemCode that the branches below test.
            ReportDefinitionTypeDto report = await apiContext.ReportDefinitionTypesClient.GetBySystemCodeAsync(reportType);

            // The first ten branches test only the integer ReportType, so any definition of that
            // type matches whatever its SystemCode is. Each branch calls a dedicated client method
            // with the aggregate and sub-aggregate ids.
            if (report.ReportType == (Int32)ReportTypeEnum.IssuesOpenClose)
            {
                ApiResponse<List<IssuesReportInTimeDataDto>> result = await apiContext.Issues.GetReportInTimeData(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssuesRenewals)
            {
                ApiResponse<List<IssuesReportRenewalsDataDto>> result = await apiContext.Issues.GetReportRenewalsData(this.Request, aggregateField);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssueSLAExpired)
            {
                ApiResponse<List<IssueSLAExpiredDataDto>> result = await apiContext.Issues.GetReportSLAExpiredData(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssueSLAAverageTime)
            {
                ApiResponse<List<IssueSLAAverageTimeDataDto>> result = await apiContext.Issues.GetReportSLAAverageTimeData(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssueSLAPercentage)
            {
                ApiResponse<List<IssueSLAPercentageDataDto>> result = await apiContext.Issues.GetReportSLAPercentageData(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }
            // Work time reports take the unit type in place of a sub-aggregate field.
            if (report.ReportType == (Int32)ReportTypeEnum.IssueWorkTime)
            {
                ApiResponse<List<IssueWorkTimeDataDto>> result = await apiContext.Issues.GetReportWorkTimeData(this.Request, aggregateField, unitType);
                return Json(result.ToDataSourceResult());
            }
            // Grouped work time is read from the work log client instead of the issues client, and
            // also passes the unit mask and the work log column.
            if (report.ReportType == (Int32)ReportTypeEnum.IssueWorkTimeGrouped)
            {
                ApiResponse<List<ReportUnitTypeDataDto>> result = await apiContext.IssueWorkLogs.GetReportWorkTimeGroupedData(this.Request, unitType, unitTypeMask, worklogColumn);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssueWorkTimeGroupedByPersonInTime)
            {
                ApiResponse<List<ReportUnitTypeDataDto>> result = await apiContext.IssueWorkLogs.GetReportWorkTimeByPersonInTimeData(this.Request, aggregateField, subAggregateField, unitType, unitTypeMask, worklogColumn);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssuesOpenCloseSLAExpired)
            {
                ApiResponse<List<IssuesReportInTimeSLAExpiredDataDto>> result = await apiContext.Issues.GetReportInTimeSLAExpiredData(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.IssueSummarySLA)
            {
                ApiResponse<List<ReportIssueSummaryDataDto>> result = await apiContext.Issues.GetReportIssueSummary(this.Request, aggregateField, subAggregateField);
                return Json(result.ToDataSourceResult());
            }

            // A Custom type alone does not say which report is meant, so SystemCode selects the
            // query class and the action name given to GetReportDataForQuery. The query object is
            // sent with no properties set.
            if (report.ReportType == (Int32)ReportTypeEnum.Custom &&  report.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueMonthlyReportSummary)
            {
                var query = new GetBrivolixIssueMonthlySummaryReportDataListQuery();
                ApiResponse<List<BrivolixIssueMonthlySummaryReportDataDto>> result = await apiContext.Issues.GetReportDataForQuery<BrivolixIssueMonthlySummaryReportDataDto, GetBrivolixIssueMonthlySummaryReportDataListQuery>(query, this.Request, "GetBrivolixReportIssueMonthlySummaryData");
                return Json(result.ToDataSourceResult());
            }

            if (report.ReportType == (Int32)ReportTypeEnum.Custom && report.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueCategorySummary)
            {
                var query = new GetBrivolixIssueCategorySummaryReportDataListQuery();
                ApiResponse<List<BrivolixIssueCategorySummaryReportDataDto>> result = await apiContext.Issues.GetReportDataForQuery<BrivolixIssueCategorySummaryReportDataDto, GetBrivolixIssueCategorySummaryReportDataListQuery>(query, this.Request, "GetBrivolixIssueCategorySummaryData");
                return Json(result.ToDataSourceResult());
            }
            if (report.ReportType == (Int32)ReportTypeEnum.Custom && report.SystemCode == SystemReportDefinitionTypeCode.BrivolixIssueCRCategorySummary)
            {
                var query = new GetBrivolixIssueCRCategorySummaryReportDataListQuery();
                ApiResponse<List<BrivolixIssueCRCategorySummaryReportDataDto>> result = await apiContext.Issues.GetReportDataForQuery<BrivolixIssueCRCategorySummaryReportDataDto, GetBrivolixIssueCRCategorySummaryReportDataListQuery>(query, this.Request, "GetBrivolixIssueCRCategorySummaryData");
                return Json(result.ToDataSourceResult());
            }

            // This branch and the questionnaire, DORLARIA and TALBEDEX branches match on SystemCode
            // alone, without requiring the HardcodedQueryRelated report type that the Brivolix and
            // Soltevo branches check.
            if (report.SystemCode == SystemReportDefinitionTypeCode.AssigneePersonIncidentRequestSummary)
            {
                var query = new GetAssigneePersonIncidentRequestSummaryReportDataListQuery();
                ApiResponse<List<AssigneePersonIncidentRequestSummaryReportDto>> result = await apiContext.Issues.GetReportDataForQuery<AssigneePersonIncidentRequestSummaryReportDto, GetAssigneePersonIncidentRequestSummaryReportDataListQuery>(query, this.Request, "GetAssigneePersonIncidentRequestSummaryReportData");
                return Json(result.ToDataSourceResult());
            }

            if (report.ReportType == (Int32)ReportTypeEnum.Custom && report.SystemCode == SystemReportDefinitionTypeCode.SoltevoAssigneePersonIssueOpenClose)
            {
                var query = new GetSoltevoAssigneePersonIssueOpenCloseReportDataListQuery();
                ApiResponse<List<SoltevoAssigneePersonIssueOpenCloseReportDto>> result = await apiContext.Issues.GetReportDataForQuery<SoltevoAssigneePersonIssueOpenCloseReportDto, GetSoltevoAssigneePersonIssueOpenCloseReportDataListQuery>(query, this.Request, "GetSoltevoAssigneePersonIssueOpenCloseReportData");
                return Json(result.ToDataSourceResult());
            }

            if (report.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireFilledRelatedToNotFilled)
            {
                // Aggregate takes aggregateField as given, so it can be null here, unlike the SLA
                // analysis and daily close branches below, which fall back to 0.
                var query = new GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery { Aggregate = aggregateField };
                ApiResponse<List<IssueQuestionnaireFilledRelatedToNotFilledReportDto>> response = await apiContext.Issues.GetReportDataForQuery<IssueQuestionnaireFilledRelatedToNotFilledReportDto, GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery>(query, this.Request, "GetIssueQuestionnaireFilledRelatedToNotFilledReportData");
                // The rows are changed in place before conversion, so the returned data carries
                // translated aggregate labels. Each translation is awaited in turn, one row after
                // another.
                foreach (IssueQuestionnaireFilledRelatedToNotFilledReportDto vm in response.Content)
                {
                    vm.AggregateField = await translationService.Translate(vm.AggregateField);
                }
                return Json(response.ToDataSourceResult());
            }

            if (report.SystemCode == SystemReportDefinitionTypeCode.IssueQuestionnaireValue)
            {
                // A missing category field becomes an empty string, while chartField is passed
                // through even when it is null.
                var query = new GetIssueQuestionnaireValueReportDataListQuery
                {
                    ChartCategoryField = categoryField ?? String.Empty,
                    ChartField = chartField
                };

                ApiResponse<List<IssueQuestionnaireValueReportDto>> response = await apiContext.Issues.GetReportDataForQuery<IssueQuestionnaireValueReportDto, GetIssueQuestionnaireValueReportDataListQuery>(query, this.Request, "GetIssueQuestionnaireValueReportData");
                foreach (IssueQuestionnaireValueReportDto vm in response.Content)
                {
                    vm.AggregateField = await translationService.Translate(vm.AggregateField);
                }
                return Json(response.ToDataSourceResult());
            }

            if (report.SystemCode == SystemReportDefinitionTypeCode.DORLARIAService)
            {
                var query = new GetDORLARIAServiceReportDataListQuery();
                ApiResponse<List<DORLARIAServiceReportDataDto>> result = await apiContext.Issues.GetReportDataForQuery<DORLARIAServiceReportDataDto, GetDORLARIAServiceReportDataListQuery>(query, this.Request, "GetDORLARIAServiceReportData");
                return Json(result.ToDataSourceResult());
            }
            
            if (report.SystemCode == SystemReportDefinitionTypeCode.TALBEDEXSlaResolution)
            {
                // This branch is the only one matched by SystemCode that forwards the unit type
                // and unit mask through the query object.
                var query = new GetTALBEDEXSlaResolutionReportDataListQuery{UnitType = unitType, UnitTypeMask = unitTypeMask};
                ApiResponse<List<TALBEDEXSlaResolutionReportDataDto>> result = await apiContext.Issues.GetReportDataForQuery<TALBEDEXSlaResolutionReportDataDto, GetTALBEDEXSlaResolutionReportDataListQuery>(query, this.Request, "GetTALBEDEXSlaResolutionReportData");
                return Json(result.ToDataSourceResult());
            }

            // From here on, the reportType argument itself is compared with the system code
            // constants, not report.SystemCode. These branches use the work log client's
            // GetReportData, whose parameter order is (request, query, name) rather than (query,
            // request, name).
            if (reportType == SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType)
            {
                var query = new GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery { UnitType = unitType, WorkLogColumn = worklogColumn, UnitTypeMask = unitTypeMask };
                ApiResponse<List<WorkTimeGroupedPerPersonPerWorkTypeDto>> result = await apiContext.IssueWorkLogs.GetReportData<WorkTimeGroupedPerPersonPerWorkTypeDto, GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery>(this.Request, query, "GetWorkTimeGroupedPerPersonPerWorkTypeData");
                return Json(result.ToDataSourceResult());
            }

            if (reportType == SystemReportDefinitionTypeCode.IssueWorkTypeWorkTimeSummary)
            {
                var query = new GetIssueWorkTypeWorkTimeSummaryDataListQuery { UnitType = unitType };
                ApiResponse<List<IssueWorkTypeWorkTimeSummaryDataDto>> result = await apiContext.IssueWorkLogs.GetReportData<IssueWorkTypeWorkTimeSummaryDataDto, GetIssueWorkTypeWorkTimeSummaryDataListQuery>(this.Request, query, "GetAssigneePersonWorkTimeData");
                return Json(result.ToDataSourceResult());
            }

            if (reportType == SystemReportDefinitionTypeCode.IssueSLAAnalysis)
            {
                // A missing aggregate becomes 0. For example, aggregateField null gives Aggregate
                // = 0, and aggregateField 3 gives 3.
                var query = new GetIssueSLAAnalysisReportDataListQuery() { Aggregate = aggregateField ?? 0 };
                ApiResponse<List<IssueSLAAnalysisDto>> result = await apiContext.Issues.GetReportDataForQuery<IssueSLAAnalysisDto, GetIssueSLAAnalysisReportDataListQuery>(query, this.Request, "GetIssueSLAAnalysisData");
                return Json(result.ToDataSourceResult());
            }

            if (reportType == SystemReportDefinitionTypeCode.IssueDailyCloseAvg)
            {
                // GetValueOrDefault also maps a missing aggregate to 0. SubAggregate stays
                // nullable, and scheduleDefinitionId is passed on as received.
                var query = new GetIssueDailyCloseAvgReportDataListQuery()
                {
                    Aggregate = aggregateField.GetValueOrDefault(),
                    SubAggregate = subAggregateField,
                    ScheduleDefinitionId = scheduleDefinitionId
                };
                ApiResponse<List<IssueDailyCloseAvgDto>> result = await apiContext.Issues.GetReportDataForQuery<IssueDailyCloseAvgDto, GetIssueDailyCloseAvgReportDataListQuery>(query, this.Request, "GetIssueDailyCloseAvgData");
                return Json(result.ToDataSourceResult());
            }

            // When no branch matches, the response is an OperationResult holding false, which has
            // a different JSON shape from the data source results returned above.
            return Json(new OperationResult<bool>(false));
        }

        /// <summary>
        /// Lists the approvals tied to the signed-in person as grid data. The two optional flags
        /// are passed unchanged to the workflow client, and a null notApprovedOrRejected is sent as
        /// null.
        /// </summary>
        [MarkedAsSecured("Returns data related to caller")]
        public async Task<JsonResult> AllApprovals([DataSourceRequest] DataSourceRequest request, bool? notApprovedOrRejected = null, Boolean excludeForClosedOrConfirmedIssues = false)
        {
            var result = new List<IssueApprovalVM>();

            // The first argument is null and the person id comes from the current user's claims,
            // so the caller only ever sees approvals tied to their own person id.
            ApiResponse<List<IssueApprovalDto>> response = await apiContext.WorkflowClient.AllApprovalsIncludedIssue(null, this.User.GetPersonId(), notApprovedOrRejected, excludeForClosedOrConfirmedIssues);
            List<IssueApprovalDto> list = response.Content;
            foreach (IssueApprovalDto projection in list)
            {
                // Each view model is built with the user's culture, so any culture-dependent
                // formatting follows the caller's settings.
                result.Add(new IssueApprovalVM(projection, User.GetCulture()));
            }

            // The list is sorted newest first by CreatedDate before the grid request's paging,
            // filtering and sorting are applied in memory. For example, approvals created on day 1
            // and day 3 arrive with day 3 first unless the request asks for a different sort.
            return Json(result.OrderByDescending(_ => _.CreatedDate).ToDataSourceResult(request));
        }

        /// <summary>
        /// Feeds the approvals widget for the signed-in person, translating each issue number
        /// before the dto is wrapped.
        /// </summary>
        [MarkedAsSecured("Returns data related to caller")]
        public async Task<JsonResult> AllApprovalsForWidget([DataSourceRequest] DataSourceRequest request)
        {
            ApiResponse<List<IssueApprovalWidgetDto>> response = await apiContext.WorkflowClient.AllApprovalsForWidget(this.User.GetPersonId());
            // The translations run concurrently through Task.WhenAll, and the resulting array
            // keeps the order of response.Content. Each lambda changes its dto before building the
            // view model from it.
            IssueApprovalWidgetVM[] list = await Task.WhenAll(response.Content
                .Select(async dto =>
                {
                    dto.IssueNumber = await this.translationService.Translate(dto.IssueNumber);                    
                    return new IssueApprovalWidgetVM(dto);
                })
            );

            // The request's paging and filtering are applied in memory to the translated array.
            var dataSourceResult = list.ToDataSourceResult(request);

            return Json(dataSourceResult);
        }

        /// <summary>
        /// Resolves issue ids to list rows, for example to show labels for ids that are already
        /// selected. The optional cost center and issue type narrow the query on the API side.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> ValueMapper(Guid[] values, Guid? costCenterId = null, Guid? issueTypeId = null)
        {
            // A null or empty id set returns an empty JSON array without calling the API.
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }
            // Builds one filter that matches an Id equal to any of the given values and turns it
            // into a URL query string. For example, two ids give a filter that accepts rows with
            // either id.
            String query = KendoFilterFactory
                .ToUrl(
                    KendoFilterFactory
                        .EqualToAnyOfValues("Id", values)
                );
            // The filter string goes in as a separate argument next to the query object that
            // carries the issue type and cost center ids.
            ApiResponse<List<IssueListInlineDto>> clientResponse = await this.apiContext.Issues.GetAllForList(
                this.Request,
                new GetIssueListInlineListQuery() { IssueTypeId = issueTypeId, CostCenterId = costCenterId },
                query
            );
            // The raw row list is returned as it is, not wrapped in a DataSourceResult like the
            // other actions.
            return Json(clientResponse.Content);
        }

    }
}
