/*
 * Serves the help desk work-log screens: a grid page, JSON feeds for Kendo grids and built-in
 * reports, start/stop timing, create/edit/remove dialogs and a work-log-type requirement check.
 * Every action reads from or writes to the API through the shared apiContext and maps the DTOs to
 * view models with the injected mapper. Dialog posts answer with JSON `{ Status, Html }`, and on
 * failure Html holds the partial view re-rendered as a string so the client can swap it into the
 * dialog. StartWork and StopWork are a pair: StartWork opens a log for the caller with a start
 * time and zero minutes, and StopWork later finds that open log and closes it with the elapsed
 * minutes. The localizers and the translation service are the only state kept across calls, and no
 * action changes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Extensions;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The class-level Authorize attribute requires a signed-in user for every action, and the
    /// per-action AuthorizePolice attributes add permission checks on top of it.
    /// </summary>
    [Microsoft.AspNetCore.Authorization.Authorize]
    public class IssueWorkLogsController : BaseHorizonController
    {
        /// <summary>
        /// Localizes this controller's own messages, such as the "Work started" and "Work ended"
        /// notices and the model-error notifications.
        /// </summary>
        private readonly IStringLocalizer<IssueWorkLogsController> localizer;
        /// <summary>
        /// Used only when the agent filter is added to the grid in Index.
        /// </summary>
        private readonly IStringLocalizer<IssueVM> issueLocalizer;
        /// <summary>
        /// Shared strings, such as the "This field is required!" text in FieldRequirement, and also
        /// passed to the agent grid filter.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Translates issue numbers row by row in AllForGrid.
        /// </summary>
        private readonly TranslationService translation;

        /// <summary>
        /// The base class keeps apiContext, the notification service and mapper, which the actions
        /// below use directly.
        /// </summary>
        public IssueWorkLogsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper, IStringLocalizer<IssueWorkLogsController> localizer, IStringLocalizer<IssueVM> issueLocalizer, IStringLocalizer<SharedResource> sharedLocalizer, TranslationService translation) : base(apiContext, notifficationService, mapper)
        {
            this.localizer = localizer;
            this.issueLocalizer = issueLocalizer;
            this.sharedLocalizer = sharedLocalizer;
            this.translation = translation;
        }

        /// <summary>
        /// Starts with a default grid; when reportId is given it switches to the named
        /// "GridIssueWorkLogs" grid bound to that report's grouping, subgrouping and column.
        /// InitializeAsync always runs before the agent filter is added, and viewDefinitionId is
        /// used only by GridResult.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueWorkLogList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId, string reportGroupingObjectId = null, string reportSubGroupingObjectId = null, string columnName = null)
        {
            var grid = new IssueWorkLogGridVM();
            if (reportId != null)
            {
                grid = new IssueWorkLogGridVM("GridIssueWorkLogs", reportId, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            }
            await grid.InitializeAsync(apiContext, reportId);
            // Only users for whom IsAgent() is true get the extra work-log filter.
            if (User.IsAgent())
            {
                await grid.AddIssueWorklogFilter(apiContext, sharedLocalizer, issueLocalizer, mapper);
            }
            return await GridResult(grid, viewDefinitionId);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Expands each log with its issue and person, and forwards the current Request so its
            // paging, sorting and filter parameters reach the API.
            var response = await apiContext.IssueWorkLogs.WithIssue().WithPerson().GetAllAsync(Request);
            return Json(response.ToDataSourceResult<IssueWorkLogVM>());
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<IActionResult> AllForGrid([DataSourceRequest] DataSourceRequest request, Guid? reportId = null, string reportGroupingObjectId = null, string reportSubGroupingObjectId = null, string columnName = null)
        {
            // Adds configuration-item data on top of the issue and person expansions used by All.
            var client = apiContext.IssueWorkLogs.WithIssue().WithPerson().WithConfigurationItems();
            // Without a reportId the grid gets unrestricted data; with one, the client is narrowed
            // to the report's grouping keys and column before the query runs.
            if (reportId != null)
            {
                client.ForReport(reportId.Value, reportGroupingObjectId, reportSubGroupingObjectId, columnName);
            }
            // Converts the Kendo request state into query parameters, which are passed together
            // with the raw Request.
            var requestQuery = Pelbefen.Web.ApiClient.Extensions.HttpRequestExtensions.GetDataSourceRequestAsQueryParams(Request);
            var response = await client.GetAllForGrid(Request, requestQuery);
            // Each row's issue number is translated before the DTO is wrapped in the inline grid
            // model, so there is one awaited translation per row returned.
            var dataSourceResult = await response.ToDataSourceResultAsync(async dto =>
            {
                dto.IssueNumber = await translation.Translate(dto.IssueNumber);
                return new IssueWorkLogGridInlineVM(dto);
            });
            return Json(dataSourceResult);
        }

        [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
        public async Task<JsonResult> AllBuiltInReportData([DataSourceRequest] DataSourceRequest request, Guid reportType, int? aggregateField, int? subAggregateField, EReportUnitType unitType, string unitTypeMask, string worklogColumn)
        {
            // The system code is first resolved to its definition so the first two branches can
            // test its numeric ReportType. The last two compare the code itself. A type whose
            // ReportType is 7 or 8 is therefore never checked against the system codes.
            var reportTypeInfo = await apiContext.ReportDefinitionTypesClient.GetBySystemCodeAsync(reportType);
            if (reportTypeInfo.ReportType == 7)
            {
                var response = await apiContext.IssueWorkLogs.GetReportWorkTimeGroupedData(Request, unitType, unitTypeMask, worklogColumn);
                return Json(response.ToDataSourceResult());
            }
            else if (reportTypeInfo.ReportType == 8)
            {
                // aggregateField and subAggregateField are used only by this branch.
                var response = await apiContext.IssueWorkLogs.GetReportWorkTimeByPersonInTimeData(Request, aggregateField, subAggregateField, unitType, unitTypeMask, worklogColumn);
                return Json(response.ToDataSourceResult());
            }
            else if (reportType == Pelbefen.Shared.SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType)
            {
                // This query carries the worklog column as well as the unit settings. The summary
                // query below carries only the unit settings.
                var query = new GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery()
                {
                    UnitType = unitType,
                    WorkLogColumn = worklogColumn,
                    UnitTypeMask = unitTypeMask
                };
                // The string argument names the API action to call, and the generic arguments give
                // the row DTO type and the query type.
                var response = await apiContext.IssueWorkLogs.GetReportData<WorkTimeGroupedPerPersonPerWorkTypeDto, GetWorkTimeGroupedPerPersonPerWorkTypeDataListQuery>(Request, query, "GetWorkTimeGroupedPerPersonPerWorkTypeData");
                return Json(response.ToDataSourceResult());
            }
            else if (reportType == Pelbefen.Shared.SystemReportDefinitionTypeCode.IssueWorkTypeWorkTimeSummary)
            {
                var query = new GetIssueWorkTypeWorkTimeSummaryDataListQuery()
                {
                    UnitType = unitType,
                    UnitTypeMask = unitTypeMask
                };
                var response = await apiContext.IssueWorkLogs.GetReportData<IssueWorkTypeWorkTimeSummaryDataDto, GetIssueWorkTypeWorkTimeSummaryDataListQuery>(Request, query, "GetAssigneePersonWorkTimeData");
                return Json(response.ToDataSourceResult());
            }
            // Returned when the report type matches none of the four branches; it is not a
            // DataSourceResult.
            return Json(new { Success = false });
        }

        #region Control

        /// <summary>
        /// Opens a work log for the signed-in user with WorkDate set to now and zero minutes.
        /// StopWork later measures the duration from this WorkDate.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<IActionResult> StartWork(Guid issueId, Guid? workLogTypeId)
        {
            try
            {
                var command = new StartIssueWorkLogCommand()
                {
                    IssueId = issueId,
                    PersonId = User.GetId(),
                    WorkLogTypeId = workLogTypeId,
                    WorkDate = DateTime.Now,
                    WorkTime = 0
                };

                var repsonse = await apiContext.IssueWorkLogs.StartWorkLog(command);
                // Applies any errors carried by the API response to the model state and notifies
                // the user, using this controller's localizer for the text.
                await ApplyModelErrorsAndNotiffyUserAsync(repsonse, localizer);
                await Notify(localizer["Work started"], ResultMessageLevel.Info);
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by the API call, becomes `{ Status = false
                // }`. The model error is not sent back, because no view is rendered here.
                ModelState.AddModelError("", e.Message);
                return Json(new { Status = false });
            }

            return Json(new { Status = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<IActionResult> StopWork(Guid issueId)
        {
            try
            {
                // Loads the issue's logs; Content may be null, which the null-conditional on the
                // next line tolerates.
                var logs = (await apiContext.IssueWorkLogs.GetAllAsync(Request, issueId)).Content;
                // An open log is one owned by the caller with no WorkStop; only the first match is
                // closed.
                var activeWorkLog = logs?.FirstOrDefault(x => x.PersonId == User.GetId() && !x.WorkStop.HasValue);

                // When the caller has no open log, nothing is sent to the API and the action still
                // returns `{ Status = true }`.
                if (activeWorkLog != null)
                {
                    var command = new StopIssueWorkLogCommand()
                    {
                        Id = activeWorkLog.Id,
                        IssueId = issueId,
                        PersonId = User.GetId(),
                        WorkDate = activeWorkLog.WorkDate,
                        WorkTime = (int)(DateTime.Now - activeWorkLog.WorkDate).TotalMinutes,
                    };

                    var repsonse = await apiContext.IssueWorkLogs.StopWorkLog(command);
                    await ApplyModelErrorsAndNotiffyUserAsync(repsonse);
                    await Notify(localizer["Work ended"], ResultMessageLevel.Info);
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                return Json(new { Status = false });
            }

            return Json(new { Status = true });
        }

        /// <summary>
        /// Precondition: issueId must be supplied, because `.Value` on a null `Guid?` throws
        /// InvalidOperationException before the dialog is built.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<IActionResult> Create(Guid? issueId = null)
        {
            var configuration = await apiContext.Configuration.GetIssueGeneralConfiguration();
            var organizationContractBillingRate = await apiContext.OrganizationContractsBillingRate.GetFirstForIssue(issueId.Value);
            var organizationContractBillingRateUnitMultiplierResponse = await apiContext.OrganizationContractBillingRateUnitMultiplier.GetForPersonAsync(User.GetId());
            // A failed multiplier lookup is tolerated: the model then gets a null multiplier id
            // instead of an error.
            var organizationContractBillingRateUnitMultiplier = organizationContractBillingRateUnitMultiplierResponse.IsSuccess ? organizationContractBillingRateUnitMultiplierResponse.Content : null;
            // The time fields start at zero with an empty text box, and WorkDate2 mirrors
            // WorkDate. Every configuration flag and the billing rounding are copied in so the
            // dialog can apply them.
            return PartialView("Create", new IssueWorkLogVM
            {
                IssueId = issueId.GetValueOrDefault(),
                CreatedAt = DateTime.Now,
                WorkDate2 = DateTime.Now,
                WorkDate = DateTime.Now,
                WorkTime = 0,
                PersonId = User.GetId(),
                WorkTimeStr = "",
                DisableWorkDateUpdate = configuration.DisableWorkLogWorkDateUpdateInIssue,
                RequiredWorkLogType = configuration.WorkLogEntryRequiredWorkLogType,
                AbilityToEnterWorkTimeToBilling = configuration.AbilityToEnterWorkTimeToBilling,
                AbilityToChangeOrganizationContractBillingRateUnitMultiplier = configuration.AbilityToChangeOrganizationContractBillingRateUnitMultiplier,
                WorkLogEntryWorkTimeMask = configuration.WorkLogEntryWorkTimeMask,
                HourlyBillingRounding = organizationContractBillingRate.HourlyBillingRounding,
                OrganizationContractBillingRateUnitMultiplierId = organizationContractBillingRateUnitMultiplier?.Id
            });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<ActionResult> Create(IssueWorkLogVM model)
        {
            // Invalid input is sent back as the re-rendered dialog HTML inside JSON, with no API
            // call made.
            if (!ModelState.IsValid)
            {
                var view = await this.RenderViewAsync("Create", model, true);
                return Json(new { Status = false, Html = view });
            }

            try
            {
                // The typed time text is parsed into WorkTime, where a null parse result is stored
                // as 0; the billing time keeps its nullable result.
                model.WorkTime = model.GetWorkTimeFromStr() ?? 0;
                model.WorkTimeToBilling = model.GetWorkTimeToBillingFromStr();
                // A form that posts no person records the work for the signed-in user.
                if (model.PersonId == null)
                {
                    model.PersonId = User.GetId();
                }

                var response = await apiContext.IssueWorkLogs.CreateAsync(mapper.Map<CreateIssueWorkLogCommand>(model));
                await ApplyModelErrorsAndNotiffyUserAsync(response, localizer);

                // On API failure the dialog is re-rendered, so the configuration-driven flags and
                // the billing rounding are loaded again and copied onto the model first.
                if (!response.IsSuccess)
                {
                    var configuration = await apiContext.Configuration.GetIssueGeneralConfiguration();
                    var organizationContractBillingRate = await apiContext.OrganizationContractsBillingRate.GetFirstForIssue(model.IssueId);
                    model.DisableWorkDateUpdate = configuration.DisableWorkLogWorkDateUpdateInIssue;
                    model.RequiredWorkLogType = configuration.WorkLogEntryRequiredWorkLogType;
                    model.AbilityToEnterWorkTimeToBilling = configuration.AbilityToEnterWorkTimeToBilling;
                    model.HourlyBillingRounding = organizationContractBillingRate.HourlyBillingRounding;
                    var view = await this.RenderViewAsync("Create", model, true);
                    return Json(new { Status = false, Html = view });
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown in the re-rendered dialog as a model-level error, not only
                // as a Status flag.
                ModelState.AddModelError("", e.Message);
                var view = await this.RenderViewAsync("Create", model, true);
                return Json(new { Status = false, Html = view });
            }

            return Json(new { Status = true });
        }

        [HttpGet]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public IActionResult CreateAndRemind(Guid? issueId = null)
        {
            // Unlike Create, WorkDate here is today's date at midnight, and Remind is set on.
            return PartialView("CreateAndRemind", new IssueWorkLogVM
            {
                IssueId = issueId.GetValueOrDefault(),
                CreatedAt = DateTime.Now,
                WorkDate = DateTime.Now.Date,
                WorkTime = 0,
                PersonId = User.GetId(),
                Remind = true
            });
        }


        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<ActionResult> CreateAndRemind(IssueWorkLogVM model)
        {
            // Remind is forced on whatever was posted. The time text is parsed before the Cancel
            // and validation checks, so a re-rendered dialog already holds the parsed values.
            model.Remind = true;
            model.WorkTime = model.GetWorkTimeFromStr() ?? 0;
            model.WorkTimeToBilling = model.GetWorkTimeToBillingFromStr();
            // Any non-blank Cancel value ends the dialog with `{ Status = true, Refresh = true }`
            // and saves nothing.
            if (!string.IsNullOrWhiteSpace(model.Cancel))
            {
                return Json(new { Status = true, Refresh = true });
            }

            if (!ModelState.IsValid)
            {
                var view = await this.RenderViewAsync("CreateAndRemind", model, true);
                return Json(new { Status = false, Html = view });
            }

            try
            {
                // The person defaults to the signed-in user, as in Create.
                if (model.PersonId == null)
                {
                    model.PersonId = User.GetId();
                }
                var response = await apiContext.IssueWorkLogs.CreateAsync(mapper.Map<CreateIssueWorkLogCommand>(model));
                await ApplyModelErrorsAndNotiffyUserAsync(response, localizer);

                // The failure path re-renders the CreateAndRemind view without reloading any
                // configuration flags.
                if (!response.IsSuccess)
                {
                    var view = await this.RenderViewAsync("CreateAndRemind", model, true);
                    return Json(new { Status = false, Html = view });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var view = await this.RenderViewAsync("CreateAndRemind", model, true);
                return Json(new { Status = false, Html = view });
            }

            return Json(new { Status = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<ActionResult> Edit(Guid id)
        {
            var configuration = await apiContext.Configuration.GetIssueGeneralConfiguration();
            var entity = await apiContext.IssueWorkLogs.GetAsync(id);
            // The stored entity is mapped into the same view model the Create dialog uses.
            var model = mapper.Map<IssueWorkLogVM>(entity);
            var organizationContractBillingRate = await apiContext.OrganizationContractsBillingRate.GetFirstForIssue(model.IssueId);
            // The work-time mask is assigned before Initialize() runs, so Initialize sees it.
            model.WorkLogEntryWorkTimeMask = configuration.WorkLogEntryWorkTimeMask;
            model.Initialize();
            // A log with no WorkDate is shown with the current time, and WorkDate2 is kept equal
            // to WorkDate.
            model.WorkDate = model.WorkDate ?? DateTime.Now;
            model.WorkDate2 = model.WorkDate;
            model.RequiredWorkLogType = configuration.WorkLogEntryRequiredWorkLogType;
            model.AbilityToEnterWorkTimeToBilling = configuration.AbilityToEnterWorkTimeToBilling;
            model.AbilityToChangeOrganizationContractBillingRateUnitMultiplier = configuration.AbilityToChangeOrganizationContractBillingRateUnitMultiplier;
            model.HourlyBillingRounding = organizationContractBillingRate.HourlyBillingRounding;
            model.OrganizationContractBillingRateUnitMultiplierId = model.OrganizationContractBillingRateUnitMultiplierId;
            return PartialView("Edit", model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssueWorkLog)]
        public async Task<IActionResult> Edit(IssueWorkLogVM model)
        {
            if (!ModelState.IsValid)
            {
                var view = await this.RenderViewAsync("Edit", model, true);
                return Json(new { Status = false, Html = view });
            }

            try
            {
                model.WorkTime = model.GetWorkTimeFromStr() ?? 0;
                model.WorkTimeToBilling = model.GetWorkTimeToBillingFromStr();
                // The update is sent for model.Id, with the command mapped from the posted model
                // after the time text has been parsed.
                var response = await apiContext.IssueWorkLogs.UpdateAsync(mapper.Map<UpdateIssueWorkLogCommand>(model), model.Id);
                await ApplyModelErrorsAndNotiffyUserAsync(response, localizer);
                // The failure path reloads the same configuration flags and billing rounding as
                // Create before re-rendering the Edit view.
                if (!response.IsSuccess)
                {
                    var configuration = await apiContext.Configuration.GetIssueGeneralConfiguration();
                    var organizationContractBillingRate = await apiContext.OrganizationContractsBillingRate.GetFirstForIssue(model.IssueId);
                    model.DisableWorkDateUpdate = configuration.DisableWorkLogWorkDateUpdateInIssue;
                    model.RequiredWorkLogType = configuration.WorkLogEntryRequiredWorkLogType;
                    model.AbilityToEnterWorkTimeToBilling = configuration.AbilityToEnterWorkTimeToBilling;
                    model.HourlyBillingRounding = organizationContractBillingRate.HourlyBillingRounding;
                    var view = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { Status = false, Html = view });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var view = await this.RenderViewAsync("Edit", model, true);
                return Json(new { Status = false, Html = view });
            }

            return Json(new { Status = true });
        }

        /// <summary>
        /// Only a 204 NoContent answer counts as success. Any other status sends the first metadata
        /// message to the user as an error and returns 400, which needs at least one message to be
        /// present.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibiityToRemoveIssueWorkLog)]
        public async Task<IActionResult> Remove(Guid id)
        {
            ApiResponse response;
            response = await apiContext.IssueWorkLogs.RemoveAsync(id);
            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                await NotifyUser(User.GetId().ToString(), response.Metadata.Messages[0].Message, ResultMessageLevel.Error);
                return BadRequest();
            }
            return NoContent();
        }

        #endregion Control
        #region Fields Requirement
        /// <summary>
        /// Reads the WorkLogEntryRequiredWorkLogType bit, which defaults to false, and returns it
        /// as JSON for a client-side check.
        /// </summary>
        public async Task<IActionResult> CheckFieldRequirement()
        {
            var requiredWorkLogType = await apiContext.Configuration.GetConfigurationBitValue(Pelbefen.Shared.ConfigurationKey.WorkLogEntryRequiredWorkLogType, false);
            return Json(
                new WorkLogFieldRequirementVM()
                {
                    RequiredWorkLogType = requiredWorkLogType
                });
        }

        /// <summary>
        /// Renders the requirement dialog with the same configuration bit that
        /// CheckFieldRequirement reads.
        /// </summary>
        public async Task<IActionResult> FieldRequirement()
        {
            var requiredWorkLogType = await apiContext.Configuration.GetConfigurationBitValue(Pelbefen.Shared.ConfigurationKey.WorkLogEntryRequiredWorkLogType, false);
            return PartialView("WorkLogFieldRequirement", new WorkLogFieldRequirementVM()
            {
                RequiredWorkLogType = requiredWorkLogType
            });
        }

        [HttpPost]
        public async Task<IActionResult> FieldRequirement(WorkLogFieldRequirementVM model)
        {
            // When a work-log type is required but none was chosen, the error is keyed to
            // WorkLogTypeId so it appears next to that field.
            if (model.RequiredWorkLogType)
            {
                if (model.WorkLogTypeId == null)
                {
                    ModelState.AddModelError("WorkLogTypeId", @sharedLocalizer["This field is required!"].Value);
                }
            }

            if (!ModelState.IsValid)
            {
                var view = await this.RenderViewAsync("WorkLogFieldRequirement", model, true);
                return Json(new { Status = false, Html = view });
            }
            // A valid post echoes the model back in the JSON so the caller can use the chosen
            // type.
            return Json(new { Status = true, Model = model });
        }

        #endregion
    }
}
