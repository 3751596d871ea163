using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;

using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.DTO.Core.WidgetDefinition;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// The issue whose widget GetWidget is building.
        /// </summary>
        private Guid elementId;

        /// <summary>
        /// Gets the widget.
        /// </summary>
        /// <param name="elementId">The element identifier.</param>
        /// <param name="panelType">Type of the panel.</param>
        /// <param name="widgetDefinitionId">The widget definition identifier.</param>
        /// <param name="assessmentOnChangeViewDefinitionId">The assessment on change view definition identifier.</param>
        /// <param name="opinionOnChangeGridViewDefinitionId">The opinion on change grid view definition identifier.</param>
        /// <param name="elementIsActive">If true, we override the rendering choice</param>
        /// <param name="widgetsExcludedFromStageActionDisabling">Specific for selecting widgets that shouldn't be <b>disabled</b> when actions are disabled</param>
        public async Task<JsonResult> GetWidget(Guid elementId, IssuePanelType panelType, Guid? widgetDefinitionId, Guid? assessmentOnChangeViewDefinitionId, Guid? opinionOnChangeGridViewDefinitionId, bool elementIsActive, List<IssuePanelType> widgetsExcludedFromStageActionDisabling, [FromServices] IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            // Elementet som kan aktiveras/inaktiveras är vyns aktuella widget
            if (!elementIsActive && (widgetsExcludedFromStageActionDisabling != null && widgetsExcludedFromStageActionDisabling.Contains(panelType)))
            {
                // Panel types listed as excluded stay active even when the element is inactive. A
                // closed issue can still turn them off further down.
                elementIsActive = true;
            }

            var requiredPermission = WidgetType.GetRequiredPermission(panelType);
            if (requiredPermission != null && !User.HasPermission(requiredPermission.Value))
            {
                // The permission check runs before any settings are fetched. A denial is returned
                // as a JSON body with success false, not as an HTTP status code.
                return Json(new { success = false, message = "<i>403 (Forbidden)</i>" });
            }

            // This stays null when no definition id is given. The builders then receive null
            // parameters, and the title becomes null.
            // The widget data builders of IssuesController.WidgetData.cs read the issue from this field.
            this.elementId = elementId;

            WidgetDefinitionDto widgetDefinition = null;
            if (widgetDefinitionId != null)
            {
                widgetDefinition = await this.apiContext.WidgetDefinitionClient.GetAsync(widgetDefinitionId.Value);
            }

            // Panel types not listed here fall back to a plain IssueWidgetVM for the element.
            ITitled vm = panelType switch
            {
                IssuePanelType.AttributeList => await GetWidgetAttributes(elementId),
                IssuePanelType.CommentForm => await GetIssueCommentFormData(widgetDefinition?.Parameters),
                IssuePanelType.Description => await GetWidgetDescription(elementId),
                IssuePanelType.DirectBlock or IssuePanelType.BasicInformation => await GetWidgetBlock(widgetDefinition?.Parameters, elementId),
                IssuePanelType.DirectPersonBlock or IssuePanelType.InvolvedSupportParties => await GetWidgetPersonBlock(widgetDefinition?.Parameters, elementId),
                IssuePanelType.Details => await GetIssueDetail(elementId, elementIsActive, htmlLocalizer),
                IssuePanelType.WorkflowStageList or IssuePanelType.IssueProcessingProgress => await OnIssueWorkflowStagesWidget(elementId, widgetDefinition?.Parameters),
                IssuePanelType.WorkflowApprovalList => await GetIssueApprovalListData(),
                IssuePanelType.IssueAccessPermissionList or IssuePanelType.IssueAccessListPanel or IssuePanelType.IssueAccessPermissions => await OnIssueAccessPermisionListWidgetData(elementId, widgetDefinition?.Parameters),
                IssuePanelType.History or IssuePanelType.HistoryBlockView => await GetIssueHistoryWidgetData(),
                IssuePanelType.WorkflowActionList or IssuePanelType.WorkflowStageActions => await OnIssueWorkflowStageActionsWidget(elementId),
                IssuePanelType.AssetList or IssuePanelType.IssueAssets => await GetIssueAssetsWidget(elementId, widgetDefinition?.Parameters),
                IssuePanelType.OpinionAssessmentOnChangeView or IssuePanelType.OpinionAssessmentOnChange => await GetOpinionAssessmentOnChangeWidgetData(elementId, widgetDefinition?.Parameters, assessmentOnChangeViewDefinitionId, opinionOnChangeGridViewDefinitionId),
                IssuePanelType.RelatedIssueList or IssuePanelType.RelatedIssues => await GetIssueRelatedIssuesWidget(elementId, widgetDefinition?.Parameters),
                IssuePanelType.IssueStatus => await GetIssueStatusStatisticViewWidgetData(elementId),
                _ => new IssueWidgetVM(elementId)
            };


            vm.Title = widgetDefinition?.TitleTranslated;

            if (vm is IWidgetIsActive widgetVM)
            {
                widgetVM.IsActive = elementIsActive;
                // The issue is loaded only for view models that support IsActive. If no issue is
                // found, the value from elementIsActive stays.
                var issue = await this.apiContext.Issues.GetAsync(elementId);
                if(issue != null)
                {
                    // A closed issue disables every widget except the comment form. This overrides
                    // elementIsActive, including the forced activation for excluded panel types.
                    if (issue.ClosedDate != null && panelType != IssuePanelType.CommentForm)
                    {
                        widgetVM.IsActive = false;
                    }
                    
                }

            }

            try
            {
                // The partial view reads the definition from ViewData, so it must be set before
                // rendering.
                ViewData["WidgetDefinition"] = widgetDefinition;
                // The partial path comes from the enum name, for example IssuePanelType.History
                // gives "../Partial/Issues/History"; the panels read above under two names, and
                // those whose view model has its view under another name, take that view. If the
                // view is missing or rendering fails, it ends in the catch below.
                var viewName = panelType switch
                {
                    IssuePanelType.AttributeList => nameof(IssuePanelType.AllFilters),
                    IssuePanelType.BasicInformation => nameof(IssuePanelType.DirectBlock),
                    IssuePanelType.InvolvedSupportParties => nameof(IssuePanelType.DirectPersonBlock),
                    IssuePanelType.WorkflowStageList or IssuePanelType.IssueProcessingProgress => "IssueWorkflowStagesView",
                    IssuePanelType.IssueAccessPermissionList or IssuePanelType.IssueAccessPermissions => nameof(IssuePanelType.IssueAccessListPanel),
                    IssuePanelType.WorkflowActionList => nameof(IssuePanelType.WorkflowStageActions),
                    IssuePanelType.IssueAssets => nameof(IssuePanelType.AssetList),
                    IssuePanelType.OpinionAssessmentOnChangeView => nameof(IssuePanelType.OpinionAssessmentOnChange),
                    IssuePanelType.RelatedIssues => nameof(IssuePanelType.RelatedIssueList),
                    _ => panelType.ToString()
                };
                return await JsonSucceedPartial($"../Partial/Issues/{viewName}", vm);
            }
            catch (Exception)
            {
                // Any exception while rendering becomes a generic failure message. The exception
                // details are not passed back.
                return Json(new { success = false, message = "<i>Failed to load</i>", });
            }
        }
    }
}
