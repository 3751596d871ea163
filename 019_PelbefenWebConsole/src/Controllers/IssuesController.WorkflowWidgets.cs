/*
 * Builds the view models for three issue-detail widgets from data fetched through apiContext. The
 * stages widget loads the issue. When the issue has a workflow, it also loads that workflow's
 * stages, approvals, forms and actions, and files each item under its stage in a fixed sequence:
 * forms, then approvals, then actions, each kind sorted on its own. The stage-actions widget keeps
 * only the actions of the issue's current stage and groups them by who must process them. The
 * access-permission widget deserializes its JSON parameters, wraps the API result and stamps it
 * with the issue id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        private async Task<IssueWorkflowStagesVM> OnIssueWorkflowStagesWidget(Guid elementId, string widgetParameters)
        {
            var _params = new WidgetIssueWorkflowStagesViewParametersVM(widgetParameters);

            var result = new IssueWorkflowStagesVM(_params);


            var selectedIssue = await apiContext.Issues.GetAsync(elementId);
            var selectedIssueWorkflowId = selectedIssue.WorkflowId;
            var selectedIssueWorkflowStageId = selectedIssue.WorkflowStageId;

            var allStages = new List<WorkflowStageDto>();
            var allApprovals = new List<IssueApprovalDto>();
            var allForms = new List<IssueWorkflowFormDto>();
            var allActions = new List<IssueWorkflowStageActionWidgetDataDto>();

            // Without a workflow the lists stay empty, so the widget returns with no stages and
            // the workflow client is never called.
            if (selectedIssueWorkflowId.HasValue)
            {
                allStages = (await apiContext.WorkflowClient.AllStages(selectedIssueWorkflowId)).Content;
                allApprovals = (await apiContext.WorkflowClient.AllApprovals(issueId: elementId, personId: null)).Content;
                allForms = await apiContext.WorkflowClient.AllForms(issueId: elementId, personId: null, withPerson: true);
                // Processed actions are always requested. Pending and canceled ones are requested
                // only when the widget parameters set those flags, and a missing flag counts as
                // false.
                allActions = await apiContext.WorkflowClient.AllProcessedActionsWidgetData(elementId, selectedIssueWorkflowId, processed: true, pending: _params.ShowPendingActions.GetValueOrDefault(), canceled: _params.ShowCanceledActions.GetValueOrDefault());
            }
            foreach (var stageData in allStages)
            {
                var stage = new WorkflowStageVM(stageData);

                // If the issue has no current stage id, no stage is marked current.
                if (stage.Id == selectedIssueWorkflowStageId)
                {
                    stage.Current = true;
                }
                stage.Elements = new();
                // Forms are bucketed by a sort key: open items (neither date set) get 0, processed
                // items 1, and items that are only canceled 2. Within a bucket they sort by
                // processing date, then by canceled date, and DateTime.MaxValue pushes a missing
                // date last. For example, an open form, a processed form and a canceled form come
                // out in that sequence.
                stage.Elements.AddRange(allForms
                    .Where(x => x.WorkflowStageId == stage.Id)
                     .Select(x => new WorkflowStageElementVM(x))
                     .ToList()
                     .OrderBy(x => (x.CanceledDate.HasValue || x.ProcessingDate.HasValue) ? (x.ProcessingDate.HasValue ? 1 : 2) : 0)
                     .ThenBy(x => x.ProcessingDate ?? DateTime.MaxValue)
                     .ThenBy(x => x.CanceledDate ?? DateTime.MaxValue));
                // Non-canceled approvals come before canceled ones, and canceled ones sort by
                // cancel date. Among the rest, pending approvals (no result) come first, then
                // rejected ones (false), then approved ones (true). Decided approvals sort by
                // decision date and pending ones by person name.
                stage.Elements.AddRange(allApprovals
                    .Where(x => x.WorkflowStageId == stage.Id)
                     .Select(x => new WorkflowStageElementVM(x))
                     .ToList()
                     .OrderBy(x => x.CanceledDate.HasValue ? 1 : 0)
                     .ThenBy(x => x.CanceledDate)
                     .ThenBy(x => x.ApprovalResult.HasValue ? (bool.Equals(false, x.ApprovalResult) ? 1 : 2) : 0)
                     .ThenBy(x => x.ApprovalResult.HasValue ? x.ApprovedOrRejectedDate : null)
                     .ThenBy(x => !x.ApprovalResult.HasValue ? x.PersonName : null));
                // Actions use the same three buckets and date tie-breaks as forms.
                stage.Elements.AddRange(allActions
                    .Where(x => x.WorkflowStageId == stage.Id)
                     .Select(x => new WorkflowStageElementVM(x))
                     .ToList()
                     .OrderBy(x => (x.CanceledDate.HasValue || x.ProcessingDate.HasValue) ? (x.ProcessingDate.HasValue ? 1 : 2) : 0)
                     .ThenBy(x => x.ProcessingDate ?? DateTime.MaxValue)
                     .ThenBy(x => x.CanceledDate ?? DateTime.MaxValue));
                result.Stages.Add(stage);
            }

            // Stages were appended in the API's order, so they are re-sorted by Index for display.
            result.Stages = result.Stages.OrderBy(x => x.Index).ToList();

            return result;
        }
        private async Task<IssueWorkflowStageActionsVM> OnIssueWorkflowStageActionsWidget(Guid elementId)
        {
            var result = new IssueWorkflowStageActionsVM();


            var issue = await apiContext.Issues.GetAsync(elementId);

            var selectedIssueWorkflowId = issue.WorkflowId;
            var allStages = new List<WorkflowStageDto>();
            var allActions = new List<IssueWorkflowStageActionWidgetDataDto>();
            if (selectedIssueWorkflowId.HasValue)
            {
                allStages = (await apiContext.WorkflowClient.AllStages(selectedIssueWorkflowId)).Content;
                allActions = await apiContext.WorkflowClient.AllActionsWidgetData(elementId, selectedIssueWorkflowId);
                // These ids are only filled when a workflow exists; otherwise they keep their
                // defaults.
                result.WorkflowId = issue.WorkflowId;
                result.WorkflowStageId = issue.WorkflowStageId;
            }

            // The name stays null when the current stage is not among the loaded stages, including
            // when no stages were loaded.
            result.WorkflowStageName = allStages.Where(x => x.Id == issue.WorkflowStageId)?.FirstOrDefault()?.Name;

            var actions = allActions
                     .Where(x => x.WorkflowStageId == issue.WorkflowStageId)
                     .Select(x => new WorkflowStageElementVM(x))
                     .ToList()
                     .OrderBy(x => (x.CanceledDate.HasValue || x.ProcessingDate.HasValue) ? (x.ProcessingDate.HasValue ? 1 : 2) : 0)
                     .ThenBy(x => x.ProcessingDate ?? DateTime.MaxValue)
                     .ThenBy(x => x.CanceledDate ?? DateTime.MaxValue)
                     .ToList();

            // Grouping is by the processor id and name together, and a null id becomes Guid.Empty.
            // Each group keeps the sorted order of its items from above. Groups are then ordered
            // alphabetically by processor name. The user-group id is read from the group's first
            // item.
            var actionGroups = actions.GroupBy(x => new { x.ToBeProcessById, x.ToBeProcessByName }).Select(group => new WorkflowStageActionGroupVM
            {
                ElementId = group.Key.ToBeProcessById.GetValueOrDefault(),
                ElementName = group.Key.ToBeProcessByName,
                ElementIsUserGroupWithId = group.FirstOrDefault(x => x.ToBeProcessById == group.Key.ToBeProcessById)!.ToBeProcessByAnyMemberOfUserGroupId,
                Items = group.ToList()

            }).OrderBy(x=>x.ElementName).ToList();


            result.Actions.AddRange(actionGroups);


            return result;


        }

        private async Task<IssueAccessPermissionListWidgetDataVM> OnIssueAccessPermisionListWidgetData(Guid elementId, string widgetParameters)
        {
            // The parameters arrive as JSON, and a missing ShowIssueCustomAttributes flag is sent
            // as false.
            var _params = JsonConvert.DeserializeObject<WidgetIssueAccessPermisssionListParametersVM>(widgetParameters);

            var result = await apiContext.Issues.GetIssueAccessPermisssionListWidgetData(elementId,_params.ShowIssueCustomAttributes.GetValueOrDefault());

            var widgetData = new IssueAccessPermissionListWidgetDataVM(result);
            // The returned data is tagged with the requested issue id after construction.
            widgetData.IssueId = elementId;
            return widgetData;
        }
    }
}
