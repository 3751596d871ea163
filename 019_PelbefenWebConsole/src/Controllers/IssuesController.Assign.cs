/*
 * Controller actions that attach assignee persons, assignee groups, observer groups, configuration
 * items, assets, organizations and documents to help-desk issues through the API client held in
 * apiContext. GET actions return a partial view whose model is pre-filled from route values, and
 * POST actions build a command, send it, and answer with JSON. On failure that JSON carries
 * success false and the form re-rendered with ModelState errors. The collective actions loop over
 * posted relations, skip any issue for which ShowNotifyIfIsIssueServiceByWorkflowStageActions
 * returns true, and report each item's outcome through Notify instead of failing the request. API
 * errors reach the form through ApplyModelErrors, and ModelState.IsValid checked right after that
 * call decides which response is sent.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Person = Pelbefen.Web.DTO.Core.Person.PersonDto;
using Workflow = Pelbefen.Web.DTO.HelpDesk.Workflow.WorkflowDto;


namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        /// <summary>
        /// Assigns one person per posted relation, each relation possibly to a different issue, and
        /// answers with a single success JSON while per-issue results go out as notifications.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", default, null)]
        public async Task<IActionResult> AssignPersonCollectively([FromBody] IssuePersonRelationVM[] relations)
        {
            // Checked inside the action rather than by attribute, which matches the
            // MarkedAsSecured note.
            if (!this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
                return Forbid();

            // One relation without a person rejects the whole batch before any API call, so
            // nothing is half-assigned by this check.
            if (relations.Any(x => x.PersonId == null))
            {
                ModelState.AddModelError("PersonId", _localizer["Person is required!"].Value);
                return await JsonNotSucceedPartial("AssignPerson", new SelectIssueChildPersonVM());
            }

            try
            {
                // The assignee relation context is looked up once and reused for every relation in
                // the batch.
                var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);

                var allowAssigningOnlyOneAssignee = await apiContext.Configuration.GetEntry(ConfigurationKey.AllowAssigningOnlyOneAssignee);

                // The string comparison is ordinal, so only an entry of exactly "True" turns off
                // adding further assignees. A null, missing or lowercase "true" value leaves
                // assignAnotherPerson true.
                bool assignAnotherPerson = allowAssigningOnlyOneAssignee != true.ToString();

                foreach (var r in relations)
                {
                    // Runs before building the command, so an issue that returns true here is
                    // never sent to the API.
                    var workflowStageNotified = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(r.IssueId);
                    if (workflowStageNotified)
                        continue;

                    // AddAnotherAssigneePerson needs both the configuration and the caller's
                    // AddNext. For example, a configuration of "True" with AddNext true gives
                    // false, and any other configuration with AddNext true gives true.
                    var model = new AssignPersonsToIssueCommand()
                    {
                        IssueId = r.IssueId,
                        RelationContextId = relContext.Id,
                        PersonIds = [r.PersonId.Value],
                        AddAnotherAssigneePerson = assignAnotherPerson && r.AddNext,
                    };

                    var result = await apiContext.Issues.AssignPersons(model);
                    // This endpoint signals success with 201 Created, while the group endpoints
                    // below check for 200 OK.
                    if (result.StatusCode == HttpStatusCode.Created)
                    {
                        var msg = _localizer["Person '{0}' has been assigned to issue with a number '{1}'!"].Value;
                        // Placeholders are swapped with Replace rather than string.Format, so
                        // braces elsewhere in a translation cannot cause a format exception.
                        msg = msg.Replace("{0}", r.PersonFullName);
                        msg = msg.Replace("{1}", r.IssueNumber);

                        await Notify(msg);
                    }
                    else if (result.Metadata.Messages?.Count > 0)
                    {
                        foreach (var m in result.Metadata.Messages)
                        {
                            // The text comes from the relation, not from m, so each returned
                            // message yields the same "already assigned" notice.
                            var msg = _localizer["Person '{0}' has already been assigned to issue with a number '{1}'!"].Value;
                            msg = msg.Replace("{0}", r.PersonFullName);
                            msg = msg.Replace("{1}", r.IssueNumber);

                            await Notify(msg, ResultMessageLevel.Error);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, but relations already sent stay assigned on the
                // server.
                ModelState.AddModelError("", e.Message);
                return await JsonNotSucceedPartial("AssignPerson", new SelectIssueChildDocumentVM());
            }

            // Reported as success even when some issues were skipped or rejected, because those
            // outcomes were already shown through Notify.
            return Json(new { success = true });
        }


        /// <summary>
        /// Either the group or the person assignment permission opens the dialog, and selectedId
        /// preselects the current group.
        /// </summary>
        [MarkedAsSecured("This action is secured internally.", default, null)]
        public IActionResult AssignUserGroup(Guid issueId, Guid? selectedId, Guid? relationContextId = null)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneeGroup) 
                && !this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
                return Forbid();

            return PartialView("AssignUserGroup", new SelectIssueChildUserGroupVM() { ParentIssueId = issueId, UserGroupId = selectedId, RelationContextId = relationContextId });
        }

        /// <summary>
        /// With fillFormBeforeSave true nothing is saved. The action only returns the built command
        /// and the change flags.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", default, null)]
        public async Task<IActionResult> AssignUserGroup(SelectIssueChildUserGroupVM model, bool fillFormBeforeSave = false)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneeGroup)
                && !this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
                return Forbid();

            // Loaded before the save, so toBeGroupUpdated and toBePersonUpdated compare the
            // request against the issue's state as it was before this assignment.
            var issue = await apiContext.Issues.WithAssigneePersons().GetAsync(model.ParentIssueId);

            AssignAssigneeGroupToIssueCommand command = null;

            try
            {
                command = new AssignAssigneeGroupToIssueCommand()
                {
                    Id = model.ParentIssueId,

                    AssigneeGroupId = model.UserGroupId,
                    AssigneePersonId = model.AssigneePersonId,
                    AddNext = model.AddNext
                };

                if (!fillFormBeforeSave)
                {
                    var result = await apiContext.Issues.AssignAssigneeGroup(command);
                    // A Conflict only raises error notifications and then falls through to the
                    // success response below.
                    if (result.StatusCode == HttpStatusCode.Conflict)
                    {
                        if (result.Metadata.Messages?.Count > 0)
                        {
                            foreach (var m in result.Metadata.Messages)
                            {
                                await Notify(m.Message, ResultMessageLevel.Error);
                            }
                        }
                    }
                    else if (result.StatusCode != HttpStatusCode.OK)
                    {
                        // If ApplyModelErrors maps no errors, ModelState stays valid and a non-OK
                        // result still ends in the success response.
                        ApplyModelErrors(result);

                        if (!ModelState.IsValid)
                        {
                            var viewPartHtml = await this.RenderViewAsync("AssignUserGroup", model, true);
                            return Json(new
                            {
                                success = false,
                                validationHtml = viewPartHtml,
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var viewPartHtml = await this.RenderViewAsync("AssignUserGroup", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml,
                });
            }

            // True when the issue has assignees who are not members of the chosen group. For
            // example, members {A,B} with assignees {A,C} gives true, while assignees {A} or no
            // assignees gives false.
            var anyAssigneePersonFromAnotherGroup = false;
            if (model.UserGroupId != null)
            {
                // Outside the inner try, so a failure here is not swallowed and ends the request
                // with an exception.
                var userGroupMemberIds = await apiContext.UserGroupClient.GetUserGroupMemberIds(model.UserGroupId.Value);

                try
                {
                    // When saving, this runs after the save and so reads the post-save assignees.
                    // Any exception from this call leaves the flag false.
                    var assigneePersonIds = await apiContext.Issues.GetAssigneePersonIds(model.ParentIssueId);

                    anyAssigneePersonFromAnotherGroup =
                        userGroupMemberIds.Any()
                        && assigneePersonIds.Any()
                        && assigneePersonIds.Any(x => !userGroupMemberIds.Contains(x));

                }
                catch { }
            }

            // The preview response adds the command so the client receives the exact values that
            // would be saved.
            if (fillFormBeforeSave)
            {
                return Json(new
                {
                    success = true,
                    command,
                    toBeGroupUpdated = issue.AssigneeGroupId != model.UserGroupId,
                    toBePersonUpdated = !issue.AssigneePersons.Any(x => x.Id == model.AssigneePersonId),
                    anyAssigneePersonFromAnotherGroup,
                });
            }

            return Json(new
            {
                success = true,
                toBeGroupUpdated = issue.AssigneeGroupId != model.UserGroupId,
                toBePersonUpdated = !issue.AssigneePersons.Any(x => x.Id == model.AssigneePersonId),
                anyAssigneePersonFromAnotherGroup,
            });
        }

        /// <summary>
        /// Batch form of the group assignment. It mirrors AssignPersonCollectively but has no
        /// person-required check and forwards the API's own messages.
        /// </summary>
        [HttpPost]
        [MarkedAsSecured("This action is secured internally.", default, null)]
        public async Task<IActionResult> AssignUserGroupCollectively([FromBody] IssueAssigneeGroupRelationVM[] relations)
        {
            if (!this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneeGroup)
               && !this.User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
                return Forbid();

            try
            {
                foreach (var r in relations)
                {
                    // Issues that return true here are skipped without sending a command.
                    var workflowStageNotified = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(r.IssueId);
                    if (workflowStageNotified)
                        continue;

                    var command = new AssignAssigneeGroupToIssueCommand()
                    {
                        Id = r.IssueId,

                        AssigneeGroupId = r.AssigneeGroupId,
                        AssigneePersonId = r.PersonId,
                        AddNext = r.AddNext
                    };

                    var result = await apiContext.Issues.AssignAssigneeGroup(command);

                    // Only 200 OK counts as success. Any other status with messages shows those
                    // messages as errors, and one without messages is passed over silently.
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        var msg = _localizer["Assignee group '{0}' has been assigned to issue with a number '{1}'!"].Value;
                        msg = msg.Replace("{0}", r.AssigneeGroupName);
                        msg = msg.Replace("{1}", r.IssueNumber);
                        await Notify(msg);
                    }
                    else if (result.Metadata.Messages?.Count > 0)
                    {
                        foreach (var m in result.Metadata.Messages)
                        {
                            await Notify(m.Message, ResultMessageLevel.Error);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                // The error partial is rendered for the "AssignUserGroup" view with an empty
                // SelectIssueChildDocumentVM as its model.
                return await JsonNotSucceedPartial("AssignUserGroup", new SelectIssueChildDocumentVM());
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Only builds the dialog model. The issue id is the one value the view receives.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAssignAssigneePerson)]
        public async Task<IActionResult> AssignObserver(Guid issueId)
        {
            return PartialView("AssignObserver", new AssignObserverVM()
            {
                IssueId = issueId
            });
        }

        /// <summary>
        /// GET form of the observer group dialog, pre-filled with the parent issue.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAssignObserverGroup)]
        public IActionResult AssignObserverGroup(Guid issueId)
        {
            return PartialView("AssignObserverGroup", new SelectIssueChildObserverGroup() { ParentIssueId = issueId });
        }

        /// <summary>
        /// Replaces or adds the observer groups listed in ObserverGroupIds, then checks whether the
        /// current user can still read the issue.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignObserverGroup)]
        public async Task<IActionResult> AssignObserverGroup(SelectIssueChildObserverGroup model)
        {
            try
            {
                var command = new AssignObserverGroupToIssueCommand()
                {
                    Id = model.ParentIssueId,
                    ObserverGroupIds = model.ObserverGroupIds,
                };

                var result = await apiContext.Issues.AssignObserverGroup(command);

                // As in AssignUserGroup, a Conflict is reported by notification and the request
                // continues to the access check.
                if (result.StatusCode == HttpStatusCode.Conflict)
                {
                    if (result.Metadata.Messages?.Count > 0)
                    {
                        foreach (var m in result.Metadata.Messages)
                        {
                            await Notify(m.Message, ResultMessageLevel.Error);
                        }
                    }
                }
                else if (result.StatusCode != HttpStatusCode.OK)
                {
                    ApplyModelErrors(result);

                    if (!ModelState.IsValid)
                    {
                        var viewPartHtml = await this.RenderViewAsync("AssignObserverGroup", model, true);
                        return Json(new
                        {
                            success = false,
                            validationHtml = viewPartHtml,
                        });
                    }
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var viewPartHtml = await this.RenderViewAsync("AssignObserverGroup", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml,
                });
            }


            // Runs only after the save path did not return an error. This lets the response tell
            // the client the user lost read access to the issue after the change.
            bool hasAccess = await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Issue, model.ParentIssueId, AccessLevel.Read);

            // Lost read access still counts as success. The client is told through the extra
            // user_has_no_access flag.
            if (!hasAccess)
                return Json(new
                {
                    success = true,
                    user_has_no_access = true,
                });


            return Json(new { success = true });
        }

        /// <summary>
        /// Guarded by the permission code shown, and passes the optional relation context through
        /// to the view.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem)]
        public IActionResult AssignConfigurationItem(Guid issueId, Guid? relationContextId)
        {
            return PartialView("AssignConfigurationItem", new SelectIssueChildConfigurationItemVM()
            {
                ParentIssueId = issueId,
                RelationContextId = relationContextId,
            });
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem)]
        public async Task<IActionResult> AssignConfigurationItem(SelectIssueChildConfigurationItemVM model)
        {
            // Model binding errors are rejected before any API call.
            if (!ModelState.IsValid)
            {
                var viewPartHtml = await this.RenderViewAsync("AssignConfigurationItem", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            try
            {
                // A missing ConfigurationItemId makes .Value throw InvalidOperationException,
                // which the catch below turns into a model error.
                var command = new AssignConfigurationItemsToIssueCommand() { IssueId = model.ParentIssueId, ConfigurationItemIds = [model.ConfigurationItemId.Value], RelationContextId = model.RelationContextId };
                var result = await apiContext.Issues.AssignConfigurationItems(command);
                // Applied whatever the status code, so the ModelState check right after it alone
                // decides success.
                ApplyModelErrors(result);

                if (!ModelState.IsValid)
                {
                    var viewPartHtml = await this.RenderViewAsync("AssignConfigurationItem", model, true);
                    return Json(new
                    {
                        success = false,
                        validationHtml = viewPartHtml
                    });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var viewPartHtml = await this.RenderViewAsync("AssignConfigurationItem", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// Carries the filter string into the view model as FilterExpression for the asset picker.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAssignServiceCompanyToAsset)]
        public IActionResult AssignAsset(Guid issueId, string filter)
        {
            return PartialView("AssignAsset", new SelectIssueChildAssetVM()
            {
                ParentIssueId = issueId,
                FilterExpression = filter,
            });
        }

        /// <summary>
        /// Sends at most one asset. A null assetId leaves the list empty, so no API call is made
        /// and no error is raised.
        /// </summary>
        private async Task AssignAssetsToIssue(Guid issueId, Guid? assetId)
        {
            var assetIds = new List<Guid>();
            if (assetId != null)
                assetIds.Add(assetId.Value);

            if (assetIds.Any())
            {
                var command = new AssignAssetsToIssueCommand() { IssueId = issueId, AssetIds = assetIds };
                var result = await apiContext.Issues.AssignAssets(command);
                ApplyModelErrors(result);
                // Throwing here sends control to the caller's catch, which adds this text as a
                // further model error next to the mapped API errors.
                if (!ModelState.IsValid)
                {
                    throw new Exception("Asset assignment failed.");
                }
            }
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignServiceCompanyToAsset)]
        public async Task<IActionResult> AssignAsset(SelectIssueChildAssetVM model)
        {
            // Invalid input is returned as re-rendered form HTML before the helper is called.
            if (!ModelState.IsValid)
            {
                var viewPartHtml = await this.RenderViewAsync("AssignAsset", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            try
            {
                // Errors from the helper arrive as an exception, caught below, rather than as a
                // returned value.
                await AssignAssetsToIssue(model.ParentIssueId, model.AssetId);


                if (!ModelState.IsValid)
                {
                    var viewPartHtml = await this.RenderViewAsync("AssignAsset", model, true);
                    return Json(new
                    {
                        success = false,
                        validationHtml = viewPartHtml
                    });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var viewPartHtml = await this.RenderViewAsync("AssignAsset", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            return Json(new { success = true });
        }

        /// <summary>
        /// relationContextCode is a system code that is resolved to a relation context id. Without
        /// one, the generic Organization context is used, so the view always gets an id.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAddIssueRelatedOrganization)]
        public async Task<IActionResult> AssignOrganization(Guid issueId, Guid? relationContextCode)
        {
            Guid? relationContextId;
            if (relationContextCode != null)
            {
                // Throws if the lookup fails, because there is no try block in this action.
                var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(relationContextCode.Value);
                relationContextId = relContext.Id;
            }
            else
            {
                var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(OrganizationRelationContextCode.Organization);
                relationContextId = relContext.Id;
            }

            return PartialView("AssignOrganization", new SelectIssueChildOrganizationVM()
            {
                ParentIssueId = issueId,
                RelationContextId = relationContextId,
            });
        }

        /// <summary>
        /// Opens the document picker for the issue, with an optional relation context.
        /// </summary>
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
        public IActionResult AssignDocument(Guid issueId, Guid? relationContextId)
        {
            return PartialView("AssignDocument", new SelectIssueChildDocumentVM()
            {
                ParentIssueId = issueId,
                RelationContextId = relationContextId
            });
        }

        /// <summary>
        /// Attaches every selected document in one command with the chosen relation context.
        /// </summary>
        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
        public async Task<IActionResult> AssignDocument(SelectIssueChildDocumentVM model)
        {
            if (!ModelState.IsValid)
            {
                var viewPartHtml = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            try
            {
                // DocumentIds is passed as posted, so the API decides how to handle an empty or
                // repeated list.
                var command = new AssignDocumentsToIssueCommand() { IssueId = model.ParentIssueId, DocumentIds = model.DocumentIds, RelationContextId = model.RelationContextId };
                var result = await apiContext.Issues.AssignDocuments(command);
                // Any errors in the result become model errors, and the ModelState check below
                // turns them into the re-rendered form.
                ApplyModelErrors(result);

                if (!ModelState.IsValid)
                {
                    var viewPartHtml = await this.RenderViewAsync("AssignDocument", model, true);
                    return Json(new
                    {
                        success = false,
                        validationHtml = viewPartHtml
                    });
                }
            }
            catch (Exception e)
            {
                ModelState.AddModelError("", e.Message);
                var viewPartHtml = await this.RenderViewAsync("AssignDocument", model, true);
                return Json(new
                {
                    success = false,
                    validationHtml = viewPartHtml
                });
            }

            return Json(new { success = true });
        }

    }
}
