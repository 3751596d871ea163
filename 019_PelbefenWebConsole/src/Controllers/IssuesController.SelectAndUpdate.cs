/*
 * Serves the issue screens for cancelling a reservation, the anonymous issue form, the issue
 * picker dialog, inline grid edits, and a few small lookups, plus private helpers used by other
 * actions. Nearly every action calls an `apiContext` client and wraps the result in a view model,
 * a partial view or a JSON object. `Update` loads a fresh copy of the issue, sends one command for
 * each field that differs from the grid row, and reports only through the last command's response.
 * The helpers deserialize action parameters by event type, detect workflows whose stage actions
 * take over issue handling, and fill placeholders in comment text.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Shared.Helpdesk.IssueActionParams;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using static Pelbefen.Web.Console.Controllers.IssuesController;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Maps an event type to the type its parameter JSON is deserialized into. Only approve and
        /// reject are registered, so `DeserializeActionParams` returns null for any other event
        /// type.
        /// </summary>
        private static readonly Dictionary<EventType, Type> _actionParamTypes = new()
        {
            { EventType.ApproveIssue, typeof(IssueApprovalIdToOpenParam) },
            { EventType.RejectIssue, typeof(IssueApprovalIdToOpenParam) },
        };

        [MarkedAsSecured("This action is secured internally.", PermissionCode.PossibilityToEditIssueStatus)]
        public async Task<IActionResult> CancelReservation(Guid issueId)
        {
            // Only 200 OK counts as success. Any other status applies the response errors,
            // notifies the user and returns `success = false`.
            var response = await apiContext.Issues.CancelReservation(new CancelReservationCommand { Id = issueId });
            if (response.StatusCode != HttpStatusCode.OK)

            {
                await ApplyModelErrorsAndNotiffyUserAsync(response);
                return Json(new { success = false });
            }
            return Json(new { success = true });
        }

        [AllowAnonymous]
        public async Task<IActionResult> CreateAnonymously(Guid? tenantId = null)
        {
            // With no tenant in the query, the tenant from `DralaDexs.GetDefault()` is used. If
            // that is null, there is no tenant to serve the form for, so the action answers 404.
            if (!tenantId.HasValue)
            {
                var mh = await apiContext.DralaDexs.GetDefault();
                if (mh != null)
                {
                    tenantId = mh.Id;
                }
                else
                {
                    return NotFound();
                }
            }

            // The tenant's configuration must allow anonymous issues from the login page.
            // Otherwise the form answers 404, the same as an unknown tenant.
            var isAnonIssuesTenantAvalaible = await apiContext.Configuration.GetCreateAnonymousIssuesFromLoginPageOn(tenantId);
            if (!isAnonIssuesTenantAvalaible)
            {
                //return a 404
                return NotFound();
            }

            // `tenantId` is non-null from here on, so `.Value` cannot throw. The id is sent both
            // as a response header and through `ViewBag`.
            HttpContext.Response.Headers.Add("TenantId", tenantId.Value.ToString());

            var formAttributes = await apiContext.FormAttributeClient.GetAnonymousIssueFormAttributes(tenantId.Value);
            // The form model gets an empty dictionary definition list, so it is built from the
            // anonymous form attributes alone.
            var dicDefinition = new List<DictionaryDefinitionVM>();
            var model = new AnonymousIssueFormVM(formAttributes, dicDefinition, mapper);
            model.TenantId = tenantId.Value;
            // `TenantId` is set before translation, and the same tenant id is passed to
            // `Translate`.
            await model.Translate(translationService, tenantId.Value);
            ViewBag.TenantId = tenantId.Value;
            return View(model);
        }

        [AllowAnonymous]
        public async Task<IActionResult> CreateAnonymouslyConfirmation(Guid? tenantId, string accessKey)
        {
            // Makes no API call. The possibly null tenant and the access key go straight to the
            // confirmation view.
            ViewBag.AccessKey = accessKey;
            ViewBag.TenantId = tenantId;
            return View();
        }

        [MarkedAsSecured("Issue selection is limited by data access levels", PermissionCode.None)]
        public async Task<IActionResult> Select(Guid? viewDefinitionId, Guid? issueTypeId, string filterEx)
        {
            var grid = new IssueSelectGridVM("SelectionGrid", issueTypeId);
            await grid.Initialize(apiContext, translationService);
            if (!viewDefinitionId.HasValue)
            {
                // With no view definition given, the user's own default for the "GridIssues" key
                // is chosen: it must be marked default and carry a `UserIdentityId`. If none
                // matches, the id stays null.
                var result = await apiContext.UserUIViewDefinitions.GetByKeyAsync("GridIssues");
                viewDefinitionId = result.FirstOrDefault(x => x.IsDefault && x.UserIdentityId.HasValue)?.Id;
            }
            // A missing or unresolved definition falls back to an empty `UIViewDefinitionVM`, so
            // the grid always has exactly one definition to offer and select.
            var viewDefinitionVM = await GetViewDefinition(viewDefinitionId) ?? new UIViewDefinitionVM();
            var viewDefinitions = new List<UIViewDefinitionVM>()
            {
                viewDefinitionVM
            };
            grid.AvalaibleViewDefinitions = viewDefinitions;

            grid.SelectViewDefinition(viewDefinitionVM.Id);

            // `filterEx` replaces the grid's horizon filters only when it is non-empty. Otherwise
            // the filters set by `Initialize` or the view definition remain.
            if (!string.IsNullOrEmpty(filterEx))
            {
                grid.HorizonFilters = filterEx;
            }
            grid.Unlocked = true;

            return PartialView(new SelectItemsFormVM { Grid = grid, ViewDefinitionId = viewDefinitionId });
        }

        [HttpPost]
        [MarkedAsSecured("Issue selection is limited by data access levels", PermissionCode.None)]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            // On invalid input the grid is rebuilt without an issue type, because the posted model
            // does not carry it. The form is then returned through `JsonNotSucceedPartial` for
            // redisplay.
            if (!ModelState.IsValid)
            {
                var grid = new IssueSelectGridVM("SelectionGrid", null);
                await grid.Initialize(apiContext, translationService);
                model.Grid = grid;
                return await JsonNotSucceedPartial("Select", model);
            }


            // The selected ids are echoed back unchanged, for the caller of the dialog to use.
            return Json(new
            {
                success = true,
                entityIds = model.SelectedItems
            });
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public virtual async Task<IActionResult> Update([DataSourceRequest] DataSourceRequest request, IssueGridInlineVM item)
        {
            // The issue is loaded with its assignees, both to compare against the edited row and
            // to build the returned row.
            var issue = await apiContext.Issues.WithAssigneePersons().GetAsync(item.Id);

            // Stays null when nothing changed. Each later command overwrites it, so only the last
            // command sent reaches the notification block.
            ApiResponse response = null;

            // Access is refused only when the user has neither the list-preview permission nor
            // conditional-group read access to this issue. The unchanged issue is then returned as
            // the row.
            if (!User.HasPermission(PermissionCode.AccessToPreviewIssueViewList) && !await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Issue, item.Id, AccessLevel.Read))
            {
                await Notify(sharedStringLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Json(await IssueGridInlineVM_Read(request, item, issue));
            }

            // Fields are compared and updated in a fixed order: category, urgency, impact, status,
            // priority, then the assignee.
            if (issue.IssueCategoryId != item.IssueCategoryNumericId)
            {
                response = await apiContext.Issues.UpdateCategory(new UpdateCategoryOfIssueCommand()
                {
                    Id = item.Id,
                    IssueCategoryId = item.IssueCategoryNumericId,
                });
            }

            if (issue.IssueUrgencyId != item.IssueUrgencyNumericId)
            {
                response = await apiContext.Issues.UpdateUrgency(new UpdateUrgencyOfIssueCommand()
                {
                    Id = item.Id,
                    IssueUrgencyId = item.IssueUrgencyNumericId,
                });
            }
            if (issue.IssueImpactId != item.IssueImpactNumericId)
            {
                response = await apiContext.Issues.UpdateImpact(new UpdateImpactOfIssueCommand()
                {
                    Id = item.Id,
                    IssueImpactId = item.IssueImpactNumericId,
                });
            }

            if (issue.IssueStatusId != item.IssueStatusNumericId)
            {
                response = await apiContext.Issues.UpdateStatus(new UpdateStatusOfIssueCommand()
                {
                    Id = item.Id,
                    IssueStatusId = item.IssueStatusNumericId,
                });
            }

            if (issue.IssuePriorityId != item.IssuePriorityNumericId)
            {
                response = await apiContext.Issues.UpdatePriority(new UpdatePriorityOfIssueCommand()
                {
                    Id = item.Id,
                    IssuePriorityId = item.IssuePriorityNumericId,
                });
            }

            // Only the first assignee is edited. With assignees [A, B] and the row choosing C, A
            // is removed and C assigned, giving [B, C]. Choosing B matches an existing assignee,
            // so nothing changes. A null choice removes A and assigns no one.
            if (!issue.AssigneePersons.Any(a => a.Id == item.AssigneePersonFirstId))
            {
                var firstPerson = issue.AssigneePersons.FirstOrDefault();
                // The same Assignee relation context is used for both the removal and the new
                // assignment.
                var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
                // The result of the removal is not stored in `response`, so it produces no
                // notification of its own.
                if (firstPerson != null)
                {
                    // remove current one
                    await apiContext.Issues.RemovePersonAssignment(item.Id, firstPerson.Id, relContext.Id);
                }

                if (item.AssigneePersonFirstId.HasValue)
                {
                    var command = new AssignPersonsToIssueCommand { IssueId = item.Id };
                    // A single-element list, because the grid edits one assignee.
                    command.PersonIds = [item.AssigneePersonFirstId.Value];
                    command.RelationContextId = relContext.Id;

                    // set to new person
                    response = await apiContext.Issues.AssignPersons(command);
                }
            }


            // Runs only if at least one command was sent. The success message fills in the issue
            // number by replacing the literal "{0}" in the localized text.
            if (response != null)
            {
                await NotiffyClientAsync(response);

                ApplyModelErrors(response);
                if (response.IsSuccess)
                {
                    await Notify(_localizer["Updated issue with number '{0}'..."].Value.Replace("{0}", issue.Number));
                }
            }

            // The row is built from the issue as loaded before the updates, together with the
            // submitted item.
            return Json(await IssueGridInlineVM_Read(request, item, issue));
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<JsonResult> AnyPersonAssignedToIssue(Guid id)
        {
            // True only when the id list is non-null and has at least one entry.
            var personIds = await apiContext.Issues.GetAssigneePersonIds(id);
            return Json(personIds != null && personIds.Count > 0);
        }
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<JsonResult> CheckMyObserve(Guid id)
        {
            // Checks whether the signed-in user, identified by `User.GetId()`, observes the issue.
            var result = await apiContext.Issues.CheckObservePerson(id, User.GetId());
            return Json(result);
        }

        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> GetAccessPermissionCompare(Guid issueId)
        {
            // The compare widget data is wrapped in a view model and rendered by the
            // "AccessPermissionsCompare" partial.
            var data = await apiContext.Issues.GetIssueAccessPermisssionCompareWidgetData(issueId);
            var model = new AccessPermissionsCompareVM(data);
            return PartialView("AccessPermissionsCompare", model);
        }

        [HttpGet]
        [MarkedAsSecured("This action is secured internally.", PermissionCode.None)]
        public async Task<IActionResult> CommentPreview(string data)
        {
            // The raw `data` string is handed to the preview model, and the partial is addressed
            // by its full path.
            var model = new IssueCommentPreviewVM(data);
            return PartialView("~/Views/Partial/Issues/CommentPreviewView.cshtml", model);
        }

        public class RevokePermissionsIssueData
        {
            /// <summary>
            /// Ids of the relations carried by this data object. The class holds no logic.
            /// </summary>
            public List<Guid> RelationIds { get; set; }
        }

        public partial class IssueFormChangedResult
        {
            /// <summary>
            /// Flags reporting whether the main form or a sub-form changed, alongside the attribute
            /// visibility result.
            /// </summary>
            public bool FormChanged { get; set; }
            public bool SubFormChanged { get; set; }
            public FormAttributesVisibilityDto AttributesVisibility { get; set; }
        }

        /// <summary>
        /// Safely deserializes actionParams into the expected type for the given eventType.
        /// Returns null if deserialization fails or the eventType is unknown.
        /// </summary>
        private object DeserializeActionParams(EventType eventType, string paramJson)
        {
            // Empty or whitespace JSON returns null before any lookup. For example, ApproveIssue
            // with valid JSON yields an `IssueApprovalIdToOpenParam` typed as object, which the
            // caller must cast.
            if (string.IsNullOrWhiteSpace(paramJson))
            {
                return null;
            }

            if (_actionParamTypes.TryGetValue(eventType, out var paramType))
            {
                try
                {
                    return JsonConvert.DeserializeObject(paramJson, paramType);
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the stack trace, and the method
                    // falls through to return null.
                    logger.LogError(ex.Message);
                }
            }

            return null;
        }

        private async Task<WorkflowVM> GetWorkflow(Guid workflowId)
        {
            // Wraps the workflow fetched from the API in a `WorkflowVM`, which exposes the
            // stage-action flag and parameters.
            var workflow = await apiContext.WorkflowClient.GetAsync(workflowId);
            return new WorkflowVM(workflow);
        }

        /// <summary>
        /// Checks whether the issue's workflow is configured for "Issue actions are served by workflow stage actions".
        /// If so, shows a client notification telling the user to use workflow stage actions instead.
        /// Returns true when the notification was shown (meaning this action should be aborted).
        /// </summary>
        private async Task<bool> ShowNotifyIfIsIssueServiceByWorkflowStageActions(Guid issueId, IssuePanelType? exceptionPanelType = null, bool showNotification = true)
        {
            // The issue is fetched again here. An issue without a workflow is never treated as
            // served by stage actions.
            var issue = await apiContext.Issues.GetAsync(issueId);
            if (issue.WorkflowId == null) { return false; }
            var workflowVM = await GetWorkflow(issue.WorkflowId.Value);
            if (!workflowVM.IsIssueServiceByWorkflowStageActions) { return false; }
            // A panel listed in `WidgetsExcludedFromStageActionDisabling` stays usable even under
            // stage-action handling. Each null check guards the next member access.
            if (exceptionPanelType != null && workflowVM.Parameters != null && workflowVM.Parameters.WidgetsExcludedFromStageActionDisabling != null && workflowVM.Parameters.WidgetsExcludedFromStageActionDisabling.Contains(exceptionPanelType.Value)) { return false; }
            // With `showNotification` false, the caller can test silently. The method still
            // returns true so the action can be aborted.
            if (showNotification)
                await Notify(_localizer["Action unavailable for ticket {0} - ticket handling follows workflow stage actions."].Value.Replace("{0}", issue.Number), ResultMessageLevel.Warning);
            return true;
        }

        private async Task<CreateIssueCommentCommand> ReplaceCommentPlaceholders(CreateIssueCommentCommand commentCommand)
        {
            // Mutates the command's `Content` and returns the same instance. Each replacement is
            // case-insensitive and covers every occurrence.
            if (commentCommand.Content.Contains("$status", StringComparison.CurrentCultureIgnoreCase))
            {
                // A set status id is replaced by that status's translated name. Without a status,
                // the placeholder is removed.
                if (commentCommand.IssueStatusId != null)
                {
                    var issueStatus = await apiContext.IssueStatuses.GetAsync((Guid)commentCommand.IssueStatusId);
                    commentCommand.Content = commentCommand.Content.Replace("$status", issueStatus.NameTranslated, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    commentCommand.Content = commentCommand.Content.Replace("$status", "", StringComparison.CurrentCultureIgnoreCase);
                }
            }
            if (commentCommand.Content.Contains("$to", StringComparison.CurrentCultureIgnoreCase))
            {
                // Recipients are joined with ", " and a null list becomes empty text. For example,
                // "To: $TO" with recipients x and y becomes "To: x, y".
                commentCommand.Content = commentCommand.Content.Replace("$to", string.Join(", ", commentCommand.RecipientMails ?? []), StringComparison.CurrentCultureIgnoreCase);
            }
            if (commentCommand.Content.Contains("$cc", StringComparison.CurrentCultureIgnoreCase))
            {
                commentCommand.Content = commentCommand.Content.Replace("$cc", string.Join(", ", commentCommand.RecipientMailsCc ?? []), StringComparison.CurrentCultureIgnoreCase);
            }
            if (commentCommand.Content.Contains("$bcc", StringComparison.CurrentCultureIgnoreCase))
            {
                commentCommand.Content = commentCommand.Content.Replace("$bcc", string.Join(", ", commentCommand.RecipientMailsBcc ?? []), StringComparison.CurrentCultureIgnoreCase);
            }
            if (commentCommand.Content.Contains("$subject", StringComparison.CurrentCultureIgnoreCase))
            {
                // A null subject removes the placeholder.
                commentCommand.Content = commentCommand.Content.Replace("$subject", commentCommand.RecipientMailSubject ?? "", StringComparison.CurrentCultureIgnoreCase);
            }

            return commentCommand;
        }

        internal static Guid? GetGuidFromDictionary(Dictionary<string, object> dict, string key)
        {
            // A missing key gives null.
            if (!dict.TryGetValue(key, out var value))
            {
                return null;
            }

            // A boxed Guid is returned as is, and a string is returned only if `Guid.TryParse`
            // accepts it. A null value, any other type, or an unparseable string gives null.
            if (value is Guid guidValue)
            {
                return guidValue;
            }

            if (value is string stringValue && Guid.TryParse(stringValue, out var parsedValue))
            {
                return parsedValue;
            }

            return null;
        }

        internal static async Task<IssueAssetsWidgetVM> GetIssueAssetsWidget(Guid id, string widgetParameters)
        {
            // Parameter text is parsed by the parameters model. Only its filter expression reaches
            // the widget model. The method awaits nothing.
            var widgetParametersVM = new WidgetAssetsMiniBlockListViewParametersVM(widgetParameters);
            var widgetVM = new IssueAssetsWidgetVM(id, widgetParametersVM.FilterExpression);
            return widgetVM;
        }

        internal static async Task<IssueRelatedIssuesWidgetVM> GetIssueRelatedIssuesWidget(Guid id, string widgetParameters)
        {
            // Same pattern as the assets widget: the related-issues parameters are parsed, and
            // their filter expression is passed with the issue id.
            var widgetParametersVM = new WidgetRelatedIssuesMiniBlockListViewParametersVM(widgetParameters);
            var widgetVM = new IssueRelatedIssuesWidgetVM(id, widgetParametersVM.FilterExpression);
            return widgetVM;
        }
    }
}
