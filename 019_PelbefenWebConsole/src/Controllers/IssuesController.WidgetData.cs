/*
 * Builds the view models for the issue details widgets, and each method serves one widget. Most
 * methods call the API through apiContext and wrap the returned DTO or list in a view model. The
 * grid-based widgets then go through InitializedGridReport before they are returned. Several
 * methods take the issue from the controller's elementId rather than from a parameter, so that
 * value must be set before they are called.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        public async Task<IssueStatusStatisticViewWidgetVM> GetIssueStatusStatisticViewWidgetData(Guid id)
        {
            var issueStatusStatisticViewWidgetDto = await apiContext.Issues.GetIssueStatusStatisticViewWidgetData(id);
            return new IssueStatusStatisticViewWidgetVM(issueStatusStatisticViewWidgetDto);
        }

        /// <summary>
        /// widgetParameters is parsed into view parameters first, because the widget view model is
        /// built from them.
        /// </summary>
        public async Task<OpinionAssessmentOnChangeWidgetVM> GetOpinionAssessmentOnChangeWidgetData(Guid id, string widgetParameters, Guid? assessmentOnChangeViewDefinitionId, Guid? opinionOnChangeGridViewDefinitionId)
        {
            var assessmentOnChangeViewParams = new OpinionAssessmentOnChangeViewParamsVM(widgetParameters);
            var assessmentOnChangeWidgetVM = new OpinionAssessmentOnChangeWidgetVM(id, assessmentOnChangeViewParams);
            // Initialize completes before the two grids are read from the view model and
            // configured, each with its own optional view definition id.
            await assessmentOnChangeWidgetVM.Initialize(apiContext);
            await InitializedGridReport(assessmentOnChangeWidgetVM.AssessmentOnChangeGrid, viewDefinitionId: assessmentOnChangeViewDefinitionId);
            await InitializedGridReport(assessmentOnChangeWidgetVM.OpinionOnChangeGrid, viewDefinitionId: opinionOnChangeGridViewDefinitionId);
            return assessmentOnChangeWidgetVM;
        }

        public async Task<IssueCommentFormVM> GetIssueCommentFormData(string widgetParameters)
        {
            // Requires elementId to hold a value because of the cast. The property names requested
            // here must match the keys read from the result below.
            var properties = await apiContext.Issues.GetIssueSelectedProperties((Guid)this.elementId, new List<string> { "IssueStatusId", "IssueTypeId", "ClosedDate", "ConfirmationDate", "IssueCategoryId" });

            var tagObj = new IssueCommentFormVM(widgetParameters)
            {
                FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", "Issues", User.GetDralaDexId().Value)
                    .ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration()),
                IssueId = this.elementId,
                IssueTypeId = GetGuidFromDictionary(properties, "IssueTypeId"),
                IssueCategoryId = GetGuidFromDictionary(properties, "IssueCategoryId"),
                IssueStatusId = GetGuidFromDictionary(properties, "IssueStatusId"),
                ClosedDate = properties["ClosedDate"] as DateTime?,
                ConfirmationDate = properties["ConfirmationDate"] as DateTime?,
            };
            // Set after the initializer, on the object returned by ApplyLimits.
            tagObj.FileUpload.HideLabel = true;

            return tagObj;
        }

        public async Task<IssueApprovalListVM> GetIssueApprovalListData()
        {
            IssueApprovalListVM issueApprovalListVM = new();

            var apprResp = await apiContext.WorkflowClient.AllApprovals(this.elementId, null);

            // The second OrderBy starts a new primary sort, so pending approvals (no result) come
            // first, then approved, then rejected. Decided approvals are ordered by decision date
            // and pending ones by approver name. Because LINQ ordering is stable, remaining ties
            // keep the earlier order, with cancelled approvals placed last and ordered by cancel
            // date. For example, a rejected approval follows an approved one whatever their dates.
            foreach (var item in apprResp.Content
                .OrderBy(x => x.CanceledDate != null ? 1 : 0)
                .ThenBy(x => x.CanceledDate)
                .OrderBy(x => (x.ApprovalResult != null) ? ((x.ApprovalResult == false) ? 2 : 1) : 0)
                .ThenBy(x => !x.ApprovalResult.HasValue ? null : x.ApprovedOrRejectedDate)
                .ThenBy(x => !x.ApprovalResult.HasValue ? x.ApprovalBy.FullName : null)
                )
            {
                issueApprovalListVM.Approvals.Add(new IssueApprovalVM(item, User.GetCulture()));
            }

            return issueApprovalListVM;
        }

        public async Task<IssueHistoryWidgetVM> GetIssueHistoryWidgetData()
        {
            var issueHistoryGrid = new IssueHistoryGridVM(this.elementId, localizer: _localizer);
            await InitializedGridReport(issueHistoryGrid);
            // A separate call reports only whether any HTTP request history exists, and the view
            // receives it as a flag.
            var anyHttpRequests = (await apiContext.IssueHttpRequestHistoryClient.GetAnyHttpRequests(this.elementId)).Content.AnyHttpRequestHistory;
            return new IssueHistoryWidgetVM
            {
                Id = this.elementId,
                HistoryGrid = issueHistoryGrid,
                AnyHttpRequests = anyHttpRequests
            };
        }

        /// <summary>
        /// Kendo grid read action that fetches just the one issue identified by issue.Id, with
        /// assignee persons. It maps the result to inline grid rows and translates them before
        /// returning.
        /// </summary>
        public async Task<DataSourceResult> IssueGridInlineVM_Read([DataSourceRequest] DataSourceRequest request, IssueGridInlineVM item, IssueDto issue)
        {
            var response = await apiContext.Issues.WithAssigneePersons().GetAllForGrid(this.Request, ids: new List<Guid> { issue.Id });
            return await response
                .ToDataSourceResult(dto => new IssueGridInlineVM(dto))
                .Translate(this.translationService);
        }
    }
}
