/*
 * Backs the issue detail dialogs: the approval check before closing, removing or canceling
 * approvals and workflow stage actions, adding checklist tasks, the history and preview grids, SLA
 * cancel and edit, changing the issue type, transferring an issue to an external tracker, picking
 * a type for a new issue, and looking up remote connection targets. Each GET action builds a view
 * model and returns a partial view. Each POST action checks ModelState, builds a command, calls
 * apiContext, copies API errors into ModelState through ApplyModelErrors, and answers with success
 * JSON or with JsonNotSucceedPartial, which re-renders the form with its errors. Removal and
 * cancel actions turn the API status code into 204 or 400.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.IssueChecklist;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory;
using Pelbefen.Web.Console.Models.HelpDesk.IssuePreview;
using Pelbefen.Web.Console.Models.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        [MarkedAsSecured(note: "This action is secured internally.")]
        [HttpGet()]
        public async Task<IActionResult> GetIssueApprovalsInfo(Guid issueId)
        {
            // The configuration is read on every call. When checking approvals before closing is
            // switched off, the answer is success true without querying approvals.
            var generalConfig = await apiContext.Configuration.GetIssueGeneralConfiguration();
            if (generalConfig.CheckApprovalConditionBeforeClosing)
            {
                // personId null asks for the issue's open approvals across all persons. success is
                // true only when none are pending, so two pending approvals give success false.
                var approvals = (await apiContext.WorkflowClient.AllApprovals(issueId: issueId, personId: null, notApprovedOrRejectedOrCanceled: true)).Content;
                return Json(new
                {
                    success = !approvals.Any()
                });
            }
            return Json(new
            {
                success = true
            });
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToRemoveIssueWorkflowStageAction)]
        public async Task<IActionResult> RemoveIssueApproval(Guid id)
        {
            // The API returns only a status code. Only 204 counts as success here, so any other
            // code, even 200, becomes 400 for the client.
            var res = await apiContext.Issues.RemoveIssueApprovalAsync(id);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToAddTask)]
        public async Task<IActionResult> AddIssueChecklistItem(Guid issueId)
        {
            // Returns an empty form tied to the issue. The POST overload below receives the items
            // the user picks.
            var model = new AddIssueChecklistItemVM(issueId);

            return PartialView(model);
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToAddTask)]
        [HttpPost]
        public async Task<IActionResult> AddIssueChecklistItem(AddIssueChecklistItemVM model)
        {
            // An invalid post re-renders this partial inside a failure reply, so the dialog shows
            // its validation messages.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("AddIssueChecklistItem", model);
            }

            try
            {
                // ChecklistItemIds can hold several items, and one command adds all of them to the
                // issue.
                var data = new CreateIssueTaskCommand()
                {
                    IssueId = model.IssueId,
                    TaskIds = model.ChecklistItemIds
                };
                var res = await apiContext.Issues.AddTask(data);
                // Only 201 counts as success. For any other code the API errors are copied into
                // ModelState. If that adds no error, execution falls through to the success reply.
                if (res.StatusCode != HttpStatusCode.Created)
                {
                    ApplyModelErrors(res);
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedPartial("AddIssueChecklistItem", model);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the API call becomes a form-level error under the empty key,
                // so it appears in the dialog summary instead of escaping the action.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("AddIssueChecklistItem", model);
            }

            return JsonSucced();
        }
        public async Task<IActionResult> TaskDetails(Guid taskId)
        {
            // WithCompletedBy asks for the completing person to be loaded with the item, so the
            // partial can show who finished the task.
            var checklistItem = await apiContext.IssueChecklistItemClient.WithCompletedBy().GetAsync(taskId);
            var vm = new IssueChecklistItemVM(checklistItem);
            // CompletedBy is null for an unfinished task. In that case the view model's person
            // stays unset.
            if (checklistItem.CompletedBy != null)
            {
                vm.CompletedBy = mapper.Map<PersonVM>(checklistItem.CompletedBy);
            }
            return PartialView("~/Views/Partial/Issues/TaskDetails.cshtml", vm );
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToRemoveIssueWorkflowStageAction)]
        public async Task<IActionResult> RemoveIssueWorkflowStageAction(Guid id)
        {
            // Same contract as approval removal: only 204 from the API counts as success, and
            // every other code becomes 400.
            var res = await apiContext.Issues.RemoveIssueWorkflowStageActionAsync(id);
            if (res != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToRemoveIssueWorkflowStageAction)]
        public async Task<IActionResult> CancelIssueWorkflowStageAction(Guid id)
        {
            // Cancel expects 200 from the API while removal expects 204. On success both actions
            // still reply 204 to the client.
            var res = await apiContext.Issues.CancelIssueWorkflowStageActionAsync(id);
            if (res != HttpStatusCode.OK)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToAddIssueWorkflowStageAction)]
        public IActionResult AddIssueWorkflowStageAction(Guid issueId, Guid workflowId, Guid stageId)
        {
            // Prefills the form with the workflow, stage and issue, so the POST overload has the
            // ids it needs to build the command.
            var model = new SelectIssueWorkfolowStageActionVM()
            {
                WorkflowId = workflowId,
                StageId = stageId,
                IssueId = issueId,
            };
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice((int)PermissionCode.PossibilityToAddIssueWorkflowStageAction)]
        public async Task<IActionResult> AddIssueWorkflowStageAction(SelectIssueWorkfolowStageActionVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("AddIssueWorkflowStageAction", model);
            }
            // GetValueOrDefault turns a missing issue or stage id into Guid.Empty instead of
            // throwing. The three id lists are passed through as posted.
            var cmd = new CreateIssueWorkflowStageActionCommand()
            {
                IssueId = model.IssueId.GetValueOrDefault(),
                StageId = model.StageId.GetValueOrDefault(),
                ActionIds = model.ActionIds,
                PersonIds = model.PersonIds,
                UserGroupIds = model.UserGroupIds
            };

            // The API result is not inspected. The success reply follows whenever this call
            // completes without throwing.
            await apiContext.Issues.CreateIssueWorkflowStageAction(cmd);

            return JsonSucced();
        }

        [MarkedAsSecured(note: "Data cannot be loaded without permission")]
        public async Task<IActionResult> GetIssueHistoryGridView(Guid id)
        {
            // InitializedGridReport must run on the grid model before the partial renders it. The
            // history, HTTP request history and preview grids all follow this same two-step
            // pattern.
            var grid = new IssueHistoryGridVM(id, _localizer);
            await InitializedGridReport(grid);
            return PartialView("~/Views/Partial/Issues/IssueHistoryGridView.cshtml", grid);
        }

        [MarkedAsSecured(note: "Data cannot be loaded without permission")]
        public async Task<IActionResult> GetIssueHistoryTimelineView(Guid id)
        {
            // Only the issue id is handed to the view as its model. No grid initialization happens
            // for the timeline.
            return PartialView("~/Views/Partial/Issues/IssueHistoryTimelineView.cshtml", id);
        }

        [MarkedAsSecured(note: "Data cannot be loaded without permission")]
        public async Task<IActionResult> GetIssueHttpRequestHistoryView(Guid id)
        {
            var grid = new IssueHttpRequestHistoryGridVM(id, _localizer);
            await InitializedGridReport(grid);
            return PartialView("~/Views/Partial/Issues/IssueHttpRequestHistoryView.cshtml", grid);
        }
        [MarkedAsSecured(note: "Data cannot be loaded without permission")]
        public async Task<IActionResult> GetIssuePreviewView(Guid id)
        {
            var grid = new IssuePreviewGridVM(id, _localizer);
            await InitializedGridReport(grid);
            return PartialView("~/Views/Partial/Issues/IssuePreview.cshtml", grid);
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToCancelIssueSLA)]
        public async Task<IActionResult> CancelSLA(Guid id)
        {
            // Succeeds only on 200 from the API and replies 204. Any other status code becomes
            // 400.
            var res = await apiContext.Issues.CancelSLA(id);
            if (res != HttpStatusCode.OK)
            {
                return BadRequest();
            }
            return NoContent();
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToEditIssueSLA)]
        public IActionResult EditIssueSLA(Guid issueSLAId, Guid definitionId, int actionId)
        {
            // The form is prefilled with the current definition and action id. Only IssueSLAId and
            // the definition chosen on post reach the edit command.
            var model = new SelectIssueSLADefinitionVM()
            {
                IssueSLAId = issueSLAId,
                SLAdefinitionId = definitionId,
                SLAActionId = actionId
            };
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice((int)PermissionCode.PossibilityToEditIssueSLA)]
        public async Task<IActionResult> EditIssueSLA(SelectIssueSLADefinitionVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("EditIssueSLA", model);
            }

            var cmd = new EditIssueSLADefinitionCommand()
            {
                DefinitionId = model.SLAdefinitionId,
                IssueSLAId = model.IssueSLAId
            };
            // As with stage actions, the result is ignored and success is reported once the call
            // returns.
            await apiContext.Issues.EditIssueSLADefinition(cmd);

            return JsonSucced();
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToChangeIssueType)]
        public IActionResult ChangeIssueType(Guid issueId)
        {
            var model = new ChangeIssueTypeVM()
            {
                IssueId = issueId,
            };
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice((int)PermissionCode.PossibilityToChangeIssueType)]
        public async Task<IActionResult> ChangeIssueType(ChangeIssueTypeVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("ChangeIssueType", model);
            }

            try
            {
                // Each .Value throws InvalidOperationException when its id is null. The catch
                // below turns that into a form-level error and re-renders the dialog.
                var data = new ChangeIssueTypeCommand()
                {
                    Id = model.IssueId.Value,
                    IssueTypeId = model.IssueTypeId.Value,
                    IssueCategoryId = model.IssueCategoryId.Value
                };
                var result = await apiContext.Issues.ChangeIssueType(data);
                // Errors returned by the API land in ModelState. A successful change also replies
                // with the re-rendered partial, through JsonSucceedPartial.
                ApplyModelErrors(result);
                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial("ChangeIssueType", model);
                }

                return await JsonSucceedPartial("ChangeIssueType", model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("ChangeIssueType", model);
            }
        }
        
        public IActionResult JiraTransferIssue(Guid issueId)
        {
            var model = new JiraTransferIssueVM()
            {
                IssueId = issueId,
            };
            return PartialView(model);
        }

        [HttpPost]
        public async Task<IActionResult> JiraTransferIssue(JiraTransferIssueVM model)
        {
            // The view model runs its own API-backed checks and adds any errors to ModelState
            // before the usual validity test.
            await model.ApplyModelErrors(ModelState, sharedStringLocalizer, apiContext);

            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("JiraTransferIssue", model);
            }

            try
            {
                // AutoMapper builds the transfer command directly from the posted model.
                var data = mapper.Map<JiraTransferIssueCommand>(model);
                var result = await apiContext.Jira.TransferIssue(data);
                ApplyModelErrors(result);

                // A 409 is checked before ModelState, so it wins even when ApplyModelErrors added
                // errors. It shows the queued message as a warning and returns the failure reply,
                // which keeps the dialog open.
                if(result.StatusCode == HttpStatusCode.Conflict)
                {
                    await Notify(_localizer["Jira ticket is queued for creation"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Warning);
                    return await JsonNotSucceedPartial("JiraTransferIssue", model);

                }

                if (!ModelState.IsValid)
                {
                    return await JsonNotSucceedPartial("JiraTransferIssue", model);
                }
                // On success the same localized text is shown at information level, and the
                // success partial is returned.
                await Notify(_localizer["Jira ticket is queued for creation"], Pelbefen.Web.ApiClient.Client.ResultMessageLevel.Information);
                return await JsonSucceedPartial("JiraTransferIssue", model);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedPartial("JiraTransferIssue", model);
            }
        }

        [HttpGet()]
        [MarkedAsSecured(note: "This action is secured internally.")]
        public async Task<IActionResult> SelectIssueTypesPossibleToAdd(string data)
        {
            // Data is passed through unchanged and echoed back to the client in the POST reply.
            var model = new SelectIssueTypeNavigationFormVM();
            model.Data = data;
            model.IssueTypes.AddRange(await GetIssueTypesPossibleToAdd());
            return PartialView(model);
        }

        [HttpPost()]
        [MarkedAsSecured(note: "This action is secured internally.")]
        public async Task<IActionResult> SelectIssueTypesPossibleToAdd(SelectIssueTypeNavigationFormVM model)
        {
            // A missing selection adds a localized form-level error. The type list is rebuilt on
            // failure because it is not posted back with the form.
            if (!model.IssueTypeId.HasValue)
            {
                ModelState.AddModelError("", _localizer["No ticket type selected!"].Value);
            }

            if (!ModelState.IsValid)
            {
                model.IssueTypes.AddRange(await GetIssueTypesPossibleToAdd());
                return await JsonNotSucceedPartial("SelectIssueTypesPossibleToAdd", model);
            }

            // Resolves the selected type's code, a Guid, so the client receives both the id and
            // the code together with the echoed data.
            Guid code = await apiContext.IssueTypes.GetIssueTypeCodeById(model.IssueTypeId.Value);
            return Json(new
            {
                success = true,
                issueTypeId = model.IssueTypeId,
                issueTypeCode = code,
                data = model.Data
            });
        }

        /// <summary>
        /// Returns the types the user may create, in ascending OrderIndex. Each system code is
        /// gated by a permission: Incident and Task both by PossibilityToAddIssueTypeChange,
        /// Request, Reservation and Problem by their own add permissions, and Change by
        /// PossibilityToChangeIssueType. Types with any other code are always included. For
        /// example, a user holding only PossibilityToAddRequest sees Request types plus all types
        /// with other codes.
        /// </summary>
        private async Task<List<IssueTypeDisplayVM>> GetIssueTypesPossibleToAdd()
        {
            var result = new List<IssueTypeDisplayVM>();

            // OrderBy is a stable sort, so types with equal OrderIndex keep the order the API
            // returned.
            var issueTypes = (await apiContext.IssueTypes.GetAllAsync()).OrderBy(x => x.OrderIndex);
            foreach (var issueType in issueTypes)
            {
                if (issueType.SystemTypeCode == IssueTypeCode.Incident)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange))
                    {
                        continue;
                    }
                }
                if (issueType.SystemTypeCode == IssueTypeCode.Task)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToAddIssueTypeChange))
                    {
                        continue;
                    }
                }
                if (issueType.SystemTypeCode == IssueTypeCode.Request)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToAddRequest))
                    {
                        continue;
                    }
                }
                if (issueType.SystemTypeCode == IssueTypeCode.Reservation)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToAddReservation))
                    {
                        continue;
                    }
                }
                if (issueType.SystemTypeCode == IssueTypeCode.Problem)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToAddProblem))
                    {
                        continue;
                    }
                }
                if (issueType.SystemTypeCode == IssueTypeCode.Change)
                {
                    if (!User.HasPermission(PermissionCode.PossibilityToChangeIssueType))
                    {
                        continue;
                    }
                }
                result.Add(new IssueTypeDisplayVM(issueType));
            }

            return result;
        }
        
        [HttpGet()]
        [MarkedAsSecured(note: "This action is secured internally.")]
        public async Task<IActionResult> SelectAssetForRemoteConnection(Guid issueId)
        {
            // Preselects the asset of the agent belonging to the issue's author.
            var assetId = await apiContext.Issues.GetIssueAuthorAgentAssetId(issueId);
            var model = new SelectAssetForRemoteConnectionVM()
            {
                AssetId = assetId,
            };
            return PartialView("SelectAssetForRemoteConnection", model);
        }

        [HttpPost()]
        [MarkedAsSecured(note: "This action is secured internally.")]
        public async Task<IActionResult> SelectAssetForRemoteConnection(SelectAssetForRemoteConnectionVM model)
        {
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedPartial("SelectAssetForRemoteConnection", model);
            }
            // Returns the chosen asset id, which the client uses to continue the connection.
            return Json(new
            {
                success = true,
                assetId = model.AssetId,
            });
        }

        [AuthorizePolice((int)PermissionCode.PossibilityToRemoteConnectionFromIssue)]
        public async Task<IActionResult> TeamViewerConnection(Guid issueId)
        {
            // A missing agent ends the action with success false and a localized message. The HTTP
            // status stays 200, so the client must read the success flag.
            var agentId = await apiContext.Issues.GetIssueAuthorITMAgentIdQuery(issueId);
            if (!agentId.HasValue) return Json(new
            {
                success = false,
                message = _localizer["Unable to connect! Agent Id is missing!"].Value
            });

            // A null or empty remote-connection id from the agent also yields success false, with
            // its own message.
            var teamviewerId = await apiContext.AgentClient.GetAgentTeamViewerId(agentId.Value);
            if (string.IsNullOrEmpty(teamviewerId)) return Json(new
            {
                success = false,
                message = _localizer["Unable to connect! TeamViewer Id is missing!"].Value
            });

            // Reached only when both the agent and its remote-connection id were found.
            return Json(new
            {
                success = true,
                teamViewerId = teamviewerId
            });
        }
    }
}
