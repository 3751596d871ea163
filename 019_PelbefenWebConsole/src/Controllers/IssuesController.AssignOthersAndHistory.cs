/*
 * Attaches documents, cost centers, contacts and knowledge-base solutions to an issue, and feeds
 * the issue's history, HTTP-request history, preview and SLA grids and its details toolbar. The
 * cost center and contact actions build a single-item command, send it through apiContext.Issues,
 * and check ModelState again after ApplyModelErrors; on failure they answer with success false
 * plus the re-rendered dialog HTML. AssignSolution answers with a partial name and the model
 * instead of HTML. The paged grid actions wrap API rows in view models and fall back to
 * newest-first order when the client sends no sort or sorts by Id. DetailsToolbarPartial checks
 * read access before it loads the issue and its related data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePreview;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Every relation is validated before any command is sent, so one missing DocumentId stops
        /// the whole batch. After that, relations are sent one by one, and each outcome is reported
        /// through Notify instead of the JSON result.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
        public async Task<IActionResult> AssignDocumentCollectively([FromBody] IssueDocumentRelationVM[] relations)
        {
            if (relations.Any(x => !x.DocumentId.HasValue))
            {
                // The error is keyed on the DocumentIds property name so the re-rendered
                // AssignDocument partial can show it beside that field. The partial gets a fresh
                // empty model, not the posted relations.
                ModelState.AddModelError(nameof(SelectIssueChildDocumentVM.DocumentIds), _localizer["Document is required!"]);
                return await JsonNotSucceedPartial("AssignDocument", new SelectIssueChildDocumentVM());
            }

            try
            {
                foreach (IssueDocumentRelationVM r in relations)
                {
                    // When this returns true the relation is skipped without being sent, and no
                    // error is added for it.
                    bool notify = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(r.IssueId, IssuePanelType.Documents);
                    if (!notify)
                    {
                        AssignDocumentsToIssueCommand obj = new AssignDocumentsToIssueCommand()
                        {
                            IssueId = r.IssueId,
                            DocumentIds = new List<Guid> { r.DocumentId.Value }
                        };
                        ApiResponse<IssueDto> response = await apiContext.Issues.AssignDocuments(obj);
                        // Only 201 Created counts as success. Any other status, including 200 OK,
                        // falls through to the message check below.
                        if (response.StatusCode == System.Net.HttpStatusCode.Created)
                        {
                            // The placeholders are filled with plain string Replace, so the
                            // translated text must keep the literal {0} and {1}. For example,
                            // DocumentNumber "D-7" and IssueNumber "I-12" give "...number
                            // 'D-7'...number 'I-12'!".
                            string message = _localizer["Document with a number '{0}' has been assigned to issue with a number '{1}'!"].Value.Replace("{0}", r.DocumentNumber).Replace("{1}", r.IssueNumber);
                            await Notify(message, ResultMessageLevel.Success);
                        }
                        else if (response.Metadata.Messages?.Count > 0)
                        {
                            // When Messages is null or empty, a failed assignment produces no
                            // notification at all.
                            foreach (ResultMessage m in response.Metadata.Messages)
                                await Notify(m.Message, ResultMessageLevel.Error);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop. Relations already sent stay assigned, even though
                // the response reports failure.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedPartial("AssignDocument", new SelectIssueChildDocumentVM());
            }

            // The result is success true even if some relations were skipped or rejected, because
            // those outcomes were only reported through Notify.
            return Json(new { success = true });
        }

        /// <summary>
        /// Opens the cost center dialog, seeded with the parent issue and the optional relation
        /// context that the POST passes on.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
        public IActionResult AssignCostCenter(Guid issueId, Guid? relationContextId)
        {
            return PartialView("AssignCostCenter", new SelectIssueChildCostCenterVM { ParentIssueId = issueId, RelationContextId = relationContextId });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditIssue)]
        public async Task<IActionResult> AssignCostCenter(SelectIssueChildCostCenterVM model)
        {
            // Returns the dialog re-rendered with its validation messages as HTML inside the JSON,
            // so the client can replace the dialog content.
            if (!ModelState.IsValid)
            {
                string html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                // If CostCenterId is null, .Value throws, and the catch below turns that exception
                // message into a model error.
                AssignCostCentersToIssueCommand relation = new AssignCostCentersToIssueCommand
                {
                    IssueId = model.ParentIssueId,
                    CostCenterIds = new List<Guid> { model.CostCenterId.Value },
                    RelationContextId = model.RelationContextId,
                };

                var response = await apiContext.Issues.AssignCCs(relation);

                // ModelState is checked again afterwards, so any errors ApplyModelErrors adds for
                // the response re-render the dialog in place of a success result.
                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    string html = await this.RenderViewAsync("AssignCostCenter", model, true);
                    return Json(new { success = false, html });
                }

            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                string html = await this.RenderViewAsync("AssignCostCenter", model, true);
                return Json(new { success = false, html });
            }


            return Json(new { success = true });
        }

        [MarkedAsSecured]
        public IActionResult AssignContact(Guid issueId, Guid? relationContextId)
        {
            // ContactTemplate is built here on each GET, and it is set again on the invalid-input
            // path of the POST before that view is rendered.
            return PartialView("AssignContact", new SelectIssueChildContactVM { ParentIssueId = issueId, ContactTemplate = ContactVM.BuildTemplate(), RelationContextId = relationContextId });
        }

        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> AssignContact(SelectIssueChildContactVM model)
        {
            if (!ModelState.IsValid)
            {
                // The template is rebuilt before rendering, so the redisplayed dialog gets a fresh
                // template.
                model.ContactTemplate = ContactVM.BuildTemplate();
                string html = await this.RenderViewAsync("AssignContact", model, true);
                return Json(new { success = false, html });
            }

            try
            {
                // Same command shape as the cost center action. A null ContactId makes .Value
                // throw, and the catch handles it.
                AssignContactsToIssueCommand relation = new AssignContactsToIssueCommand
                {
                    IssueId = model.ParentIssueId,
                    ContactIds = new List<Guid> { model.ContactId.Value },
                    RelationContextId = model.RelationContextId,
                };

                var response = await apiContext.Issues.AssignContacts(relation);

                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    string html = await this.RenderViewAsync("AssignContact", model, true);
                    return Json(new { success = false, html });
                }

            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                string html = await this.RenderViewAsync("AssignContact", model, true);
                return Json(new { success = false, html });
            }


            return Json(new { success = true });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueSolution)]
        public async Task<IActionResult> AssignSolution(SelectIssueSolutionVM model)
        {
            // Invalid input or an unselected post is not treated as an error: the client gets
            // success true together with the selection partial's name and the model. The failure
            // paths below return the same payload with success false.
            if (!ModelState.IsValid || !model.KnowledgeBasePostId.HasValue)
            {
                return Json(new { success = true, partial = "KnowledgeBasePosts/Select", model = model });
            }

            try
            {
                AssignSolutionToIssueCommand obj = new AssignSolutionToIssueCommand
                {
                    IssueId = model.ParentIssueId,
                    KnowledgeBasePostId = model.KnowledgeBasePostId,
                };

                var response = await apiContext.Issues.AssignSolution(obj);
                ApplyModelErrors(response);

                if (!ModelState.IsValid)
                {
                    return Json(new { success = false, partial = "KnowledgeBasePosts/Select", model = model });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                return Json(new { success = false, partial = "KnowledgeBasePosts/Select", model = model });
            }


            return Json(new { success = true });
        }

        /// <summary>
        /// Ignores the grid request entirely and returns a plain array, not a DataSourceResult.
        /// Entries are translated one at a time and sorted by Date, newest first.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueHistory)]
        public async Task<JsonResult> GetIssueHistory([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var issueHistory = await apiContext.IssueHistoryClient.GetAllForIssueInline(issueId);
            // ToList materializes the view models. Without it, the deferred Select would create
            // fresh, untranslated objects each time the sequence is enumerated, and the
            // translations applied below would be lost.
            IEnumerable<IssueHistoryInlineVM> historyVM = issueHistory.Select(x => new IssueHistoryInlineVM(x)).ToList();
            foreach (var h in historyVM)
            {
                await h.Translate(translationService);
            }
            return Json(historyVM.OrderByDescending(x => x.Date).ToList());
        }
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueHistory)]
        public async Task<JsonResult> GetIssueHistoryForGrid([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // Unlike GetIssueHistory, this call passes the current Request to the client, and its
            // response is shaped into a grid DataSourceResult.
            var issueHistoryResponse = await apiContext.IssueHistoryClient.GetAllForIssueInline(Request, issueId);
            var result = issueHistoryResponse.ToDataSourceResult(dto => new IssueHistoryInlineVM(dto));
            foreach (var item in result.Data)
            {
                // Data is typed as a plain IEnumerable, so each item is cast back to the view
                // model before it is translated.
                await ((IssueHistoryInlineVM)item).Translate(translationService);
            }

            // With no sorts, or any sort on Id, rows are re-sorted by Date descending. For
            // example, a client sort on Date ascending is kept, while a sort on Id is replaced by
            // newest-first.
            if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == nameof(IssueHistoryInlineVM.Id)))
                result.Data = ((List<IssueHistoryInlineVM>)result.Data).OrderByDescending(x => x.Date);

            return Json(result);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueHistory)]
        public async Task<JsonResult> GetIssueHttpRequestHistoryForGrid([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var getIssueHttpResponse = await apiContext.IssueHttpRequestHistoryClient.GetAllForIssueInline(Request, issueId);
            var result = getIssueHttpResponse.ToDataSourceResult(dto => new IssueHttpRequestHistoryVM(dto));

            // nameof yields just "Id" here, so a client sort on this grid's Id column also
            // triggers the ExecutedDate-descending default.
            if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == nameof(IssueHistoryInlineVM.Id)))
                result.Data = ((List<IssueHttpRequestHistoryVM>)result.Data).OrderByDescending(x => x.ExecutedDate);

            return Json(result);
        }
        [AuthorizePolice(PermissionCode.AccessToPreviewIssueHistory)]
        public async Task<JsonResult> GetIssuePreviewForGrid([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            var previewResponse = await apiContext.IssuePreview.GetAllForIssueInline(Request, issueId);
            var result = previewResponse.ToDataSourceResult(dto => new IssuePreviewVM(dto));

            // The default order is by LastPreview, most recent first.
            if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == nameof(IssuePreviewVM.Id)))
                result.Data = ((List<IssuePreviewVM>)result.Data).OrderByDescending(x => x.LastPreview);

            return Json(result);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewSLADefinitionList)]
        public async Task<JsonResult> GetIssueSLAHistory([DataSourceRequest] DataSourceRequest request, Guid issueId)
        {
            // The issue is loaded with its SLA definition and SLA history included. Localize runs
            // before GetIssueSLAHistory so that the returned rows use localized text.
            var issueResponse = await apiContext.Issues.WithSLADefinition().WithSLAHistory().GetAsync(issueId);
            var vm = mapper.Map<IssueVM>(issueResponse);
            vm.Localize(_sharedLocalizer);

            return Json(vm.GetIssueSLAHistory());
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewIssueViewList)]
        public async Task<JsonResult> DetailsToolbarPartial(Guid id)
        {
            // Without read access, the issue is fetched only to tell a missing issue, which fails
            // silently, from a forbidden one, which notifies the user.
            if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Issue, id, AccessLevel.Read))
            {
                ApiResponse<IssueDto> response = await apiContext.Issues.GetWithResponseAsync(id);
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    return JsonNotSucced();
                }

                await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return JsonNotSucced();
            }

            var issueResponse = await apiContext.Issues.GetWithResponseAsync(id);
            // Errors from this second fetch are shown to the user. Forbidden and NotFound then
            // stop the action, while other statuses continue with the content.
            await ApplyModelErrorsAndNotiffyUserAsync(issueResponse);

            if (issueResponse.StatusCode == System.Net.HttpStatusCode.Forbidden || issueResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return JsonNotSucced();
            }

            IssueDto issue = issueResponse.Content;

            // IssueTypeCode stays null for an issue without a type, because the type is fetched
            // only when IssueTypeId is set.
            IssueTypeDto issueType = null;
            if (issue.IssueTypeId != null)
                issueType = await apiContext.IssueTypes.GetAsync(issue.IssueTypeId.Value);

            bool issueHasQuestionnaire = await IssueHasQuestionnaire(issue.Id, issue.IssueStatusId);

            IssueVM issueVM = mapper.Map<IssueVM>(issue);

            IssueDetailsVM model = new IssueDetailsVM
            {
                Issue = issueVM,
                IssueTypeCode = issueType?.SystemTypeCode,
                HasQuestionnaire = issueHasQuestionnaire
            };

            // Only forms that are not filled in or canceled for the current person are asked for.
            // The toolbar gets the first one's id, or null when there is none.
            var workflowForms = await apiContext.WorkflowClient.AllForms(id, User.GetPersonId(), notFilledOrCanceled: true);
            model.WorkflowFormId = workflowForms.FirstOrDefault()?.Id;

            var observerIds = await apiContext.Issues.GetObserverIds(id);
            // The toolbar marks the issue as observed when the logged user's id appears in the
            // observer list.
            model.ObservingByLoggedUser = observerIds.Any(x => x == User.GetId());


            if (issueVM.WorkflowId != null)
            {
                WorkflowVM workflow = await GetWorkflow(issueVM.WorkflowId.Value);
                model.IsIssueServiceByWorkflowStageActions = workflow.IsIssueServiceByWorkflowStageActions;
                // A null exclusion list is replaced with an empty one, so the view can always
                // enumerate it.
                model.WidgetsExcludedFromStageActionDisabling = workflow.Parameters.WidgetsExcludedFromStageActionDisabling ?? new List<IssuePanelType>();
            }

            // The preview is recorded only on this success path, after all loads have completed.
            // Actions that return early register no preview.
            await apiContext.Issues.UserPreviewIssue(id);

            return await JsonSucceedPartial("../Partial/Issues/DetailsToolbar", model);
        }
    }
}
