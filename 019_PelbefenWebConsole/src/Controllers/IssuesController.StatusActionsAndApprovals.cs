/*
 * Serves the issue screen's attachment downloads, status changes, approval decisions, workflow
 * actions, checklist-item changes and pre-closing checks, mostly by passing one command or query
 * to apiContext and turning the ApiResponse status into a JSON success or failure result.
 * Attachment actions chain together: a comment attachment that is not found by name is looked up
 * among the issue's files instead. Anonymous approval actions take a token and render full views,
 * while the signed-in actions return JSON. The closing-condition endpoints read the issue general
 * configuration and report whether one condition holds.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;

using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.IssueApproval;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueAttribute.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.Person;
using System.IO;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;
using Pelbefen.Releases;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using System.Net;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController
{
    [AuthorizePolice(PermissionCode.AccessToPreviewIssueComments)]
    public async Task<IActionResult> GetCommentAttachment(Guid commentId, string attachmentName)
    {
        using var _ = logger.BeginScope(nameof(GetCommentAttachment));

        logger.LogDebug($"Get attachment, commentId:{commentId}, attachmentName:{attachmentName}");

        // WithAttachments() is chained before GetAsync so that comment.Attachments can be searched
        // for the file by name.
        var comment = await apiContext.IssueComments.WithAttachments().GetAsync(commentId);
        logger.LogDebug($"Comment, commentId:{comment.Id}, attachment count:{comment.Attachments.Count}");

        // Matching uses exact string equality on FileResource.Name, so case must match, and with
        // duplicate names the first attachment wins.
        var commentAttachment = comment.Attachments.FirstOrDefault(x => x.FileResource.Name == attachmentName);
        // A miss here is not an error: the name may belong to a file attached to the issue itself,
        // so the search moves on to the issue that owns the comment.
        if (commentAttachment is null)
        {
            logger.LogDebug("No comment attachment found: " + attachmentName);
            logger.LogDebug("Looking for issue attachment");

            var issueRes = await GetIssueAttachment(comment.IssueId, attachmentName);
            return issueRes;
        }

        // The attachment only carries the resource id, so the file resource is loaded separately
        // to reach its content stream.
        var resource = await apiContext.FileResources.GetAsync(commentAttachment.FileResourceId);
        logger.LogDebug("Resource loaded");

        using MemoryStream ms = new MemoryStream();
        (await resource.GetContentStream()).CopyTo(ms);
        // The whole file is buffered in memory and returned as a byte array inside JSON, which the
        // standard JSON serializers write as a base64 string.
        byte[] content = ms.ToArray();
        logger.LogDebug($"Resource length: {content.Length}");

        return Json(content);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> GetIssueAttachment(Guid issueId, string attachmentName)
    {
        using var _ = logger.BeginScope(nameof(GetIssueAttachment));

        logger.LogInformation($"IssueId: {issueId}");
        // The name is first matched against the issue's own file resources, again by exact
        // equality with the first match taken.
        var resources = await apiContext.FileResources.GetAllForIssueAsync(issueId,false,false,false);
        var issueResource = resources.FirstOrDefault(r => r.Name == attachmentName);

        logger.LogInformation($"Downloaded resources ({resources.Count})");

        FileResponse? issueAttachment = null;

        // With no match among the issue's files, the GetAsync overload that takes the name string
        // itself is tried instead of an id.
        if (issueResource == null)
        {
            issueAttachment = await apiContext.FileResources.GetAsync(attachmentName);
        }
        else
        {
            issueAttachment = await apiContext.FileResources.GetAsync(issueResource.Id);
        }

        if (issueAttachment == null)
        {
            logger.LogInformation($"No resource {attachmentName} found");
            // A missing file gives a JSON null rather than an error status, so callers must check
            // the body for null.
            return Json(null);
        }
        logger.LogInformation("File found");

        using MemoryStream ms = new MemoryStream();
        (await issueAttachment.GetContentStream()).CopyTo(ms);
        var content = ms.ToArray();
        logger.LogInformation($"File size: {content.Length}");


        return Json(content);
    }
    [AuthorizePolice(PermissionCode.PossibilityToResumeIssue)]
    public async Task<IActionResult> Resume(ResumeIssueCommand command)
    {
        // Unlike Cancel and Restore, Resume does not pass the response to
        // ApplyModelErrorsAndNotiffyUserAsync; only the status code decides the result.
        ApiResponse response = await apiContext.Issues.Resume(command);

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToCancelIssue)]
    public async Task<IActionResult> Cancel(CancelIssueCommand command)
    {
        ApiResponse response = await apiContext.Issues.Cancel(command);

        // The response goes to ApplyModelErrorsAndNotiffyUserAsync before the status check, so
        // this happens on both success and failure.
        await ApplyModelErrorsAndNotiffyUserAsync(response, null);

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToCancelIssue)]
    public async Task<IActionResult> Restore(RestoreIssueCommand command)
    {
        ApiResponse response = await apiContext.Issues.Restore(command);

        await ApplyModelErrorsAndNotiffyUserAsync(response, null);

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    #region Approvals

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Approve(Guid approvalId)
    {
        // The route value is the approval's id, not the issue's id, and it is wrapped as the
        // command's Id.
        ApiResponse response = await apiContext.Issues.Approve(new ApproveIssueCommand { Id = approvalId });

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [AllowAnonymous]
    public async Task<IActionResult> ApproveAnonymous(string token, Guid tenantId)
    {
        ApproveAnonymousIssueCommand command = new ApproveAnonymousIssueCommand
        {
            Token = token,
            TenantId = tenantId
        };

        // The token and tenant id identify the approval for a caller who is not signed in, which
        // is why this action allows anonymous access.
        ApiResponse<IssueApprovalResultDto> response = await apiContext.Issues.ApproveAnonymous(command);

        // Three outcomes are mapped: OK shows the Approved page, Gone shows the expired-link page,
        // and any other status gives 400.
        if (response.StatusCode == System.Net.HttpStatusCode.OK)
        {
            return View("./Views/Common/Approved.cshtml");
        }
        else if (response.StatusCode == System.Net.HttpStatusCode.Gone)
        {
            // The first error text from the API becomes the expired-link page's model; it is null
            // when the error list is null or empty.
            var message = response.GetErrorList()?.FirstOrDefault();
            return View("./Views/Common/LinkExpired.cshtml", message);
        }
        else
        {
            return BadRequest();
        }
    }

    [AllowAnonymous]
    public async Task<IActionResult> ApproveAnonymousWithConfirmation(string token, Guid tenantId)
    {
        // The result is a nullable bool: null means the approval has no decision yet, true means
        // it was confirmed, and false means it was rejected.
        var issueApprovalHasResult = await apiContext.WorkflowClient.GetIssueApprovalResultAnonymous(issueApprovalId: null, token: token, tenantId: tenantId);

        // Once a decision exists, the link is treated as used and the page says which decision was
        // made, so a second decision cannot be started from it.
        if (issueApprovalHasResult.HasValue)
        {
            if (issueApprovalHasResult.Value)
            {
                return View("./Views/Common/LinkExpired.cshtml", _sharedLocalizer["Acceptance has already been confirmed."].Value);
            }
            else
            {
                return View("./Views/Common/LinkExpired.cshtml", _sharedLocalizer["Acceptance has already been rejected."].Value);
            }
        }

        // The token and tenant id are carried into the confirmation page's model so that the page
        // can submit them on to the actual approval step.
        AnonymousApprovalVM approvalVm = new AnonymousApprovalVM();
        approvalVm.Token = token;
        approvalVm.TenantId = tenantId;
        return View("./Views/Common/ApproveWithConfirmation.cshtml", approvalVm);
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> Reject(Guid approvalId)
    {
        ApiResponse response = await apiContext.Issues.Reject(new RejectIssueCommand { Id = approvalId });

        if (response.StatusCode != System.Net.HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [AllowAnonymous]
    public async Task<IActionResult> RejectAnonymousWithConfirmation(string token, Guid tenantId)
    {
        // The same decision check as in ApproveAnonymousWithConfirmation, with the same messages,
        // so both links stop working once either decision is made.
        var issueApprovalHasResult = await apiContext.WorkflowClient.GetIssueApprovalResultAnonymous(issueApprovalId: null, token: token, tenantId: tenantId);

        if (issueApprovalHasResult.HasValue)
        {
            if (issueApprovalHasResult.Value)
            {
                return View("./Views/Common/LinkExpired.cshtml", _sharedLocalizer["Acceptance has already been confirmed."].Value);
            }
            else
            {
                return View("./Views/Common/LinkExpired.cshtml", _sharedLocalizer["Acceptance has already been rejected."].Value);
            }
        }

        AnonymousApprovalVM approvalVm = new AnonymousApprovalVM();
        approvalVm.Token = token;
        approvalVm.TenantId = tenantId;
        return View("./Views/Common/RejectWithConfirmation.cshtml", approvalVm);
    }

    [AllowAnonymous]
    public async Task<IActionResult> RejectAnonymous(string token)
    {
        // The command holds only the token; unlike ApproveAnonymous, no tenant id is passed to the
        // API.
        RejectAnonymousIssueCommand command = new RejectAnonymousIssueCommand
        {
            Token = token
        };

        ApiResponse response = await apiContext.Issues.RejectAnonymous(command);

        // The status mapping is the same as in ApproveAnonymous, except that success shows the
        // Rejected page.
        if (response.StatusCode == System.Net.HttpStatusCode.OK)
        {
            return View("./Views/Common/Rejected.cshtml");
        }

        else if (response.StatusCode == System.Net.HttpStatusCode.Gone)
        {
            var message = response.GetErrorList()?.FirstOrDefault();
            return View("./Views/Common/LinkExpired.cshtml", message);
        }
        else
        {
            return BadRequest();
        }
    }

    #endregion

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> InvokeWorkflowAction(Guid actionId, Guid issueId)
    {
        InvokeWorkflowActionCommand command = new InvokeWorkflowActionCommand
        {
            IssueId = issueId,
            ActionId = actionId
        };

        // Both the action id and the issue id are needed, because the action is invoked in the
        // context of that issue.
        var response = await apiContext.WorkflowClient.InvokeAction(command);

        await ApplyModelErrorsAndNotiffyUserAsync(response, null);

        // The JSON result is success whatever the response status, so any failure reaches the user
        // only through ApplyModelErrorsAndNotiffyUserAsync.
        return JsonSucced();
    }

    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> CloseIssueChecklistItem(Guid id)
    {
        CloseIssueChecklistItemCommand command = new CloseIssueChecklistItemCommand();
        command.Id = id;

        // Checklist items are closed and resumed by id alone through IssueChecklistItemClient,
        // under the configuration-item edit permission.
        ApiResponse response = await apiContext.IssueChecklistItemClient.Close(command);
        await ApplyModelErrorsAndNotiffyUserAsync(response, null);
        if (response.StatusCode != HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }
    [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
    public async Task<IActionResult> ResumeIssueChecklistItem(Guid id)
    {
        ResumeIssueChecklistItemCommand command = new ResumeIssueChecklistItemCommand();
        command.Id = id;

        ApiResponse response = await apiContext.IssueChecklistItemClient.Resume(command);
        await ApplyModelErrorsAndNotiffyUserAsync(response, null);
        if (response.StatusCode != HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }
    /// <summary>
    /// The new order arrives as a JSON request body ([FromBody]) instead of as route or query
    /// values like the other actions.
    /// </summary>
    public async Task<JsonResult> UpdateTaskOrder([FromBody] UpdateIssueChecklistItemOrderCommand c)
    {
        ApiResponse response = await apiContext.IssueChecklistItemClient.UpdateTaskOrder(c);
        await ApplyModelErrorsAndNotiffyUserAsync(response, null);
        if (response.StatusCode != HttpStatusCode.OK)
            return JsonNotSucced();

        return JsonSucced();
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public IActionResult Assign()
    {
        // Only the assignment dialog's markup is returned; no issue data is loaded here.
        return PartialView("~/Views/Partial/Issues/AssigningIssueView.cshtml");
    }

    #region Provides actual status of conditions that need to be fulfilled to call issue resolution controller endpoint successfully for the issue with the given id
    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> GetWorkLogCompletionSuggested(Guid issueId, bool ignoreWorkflowStageActionsValidation = false)
    {
        // Unless the caller asks to skip this check, a user without the workflow-stage-action
        // removal permission gets a plain false and no further checks run.
        if (!ignoreWorkflowStageActionsValidation)
        {
            if (!User.HasPermission(PermissionCode.PossibilityToRemoveIssueWorkflowStageAction))
            {
                return Json(false);
            }
        }

        // These lookups need the caller's identity id, since .Value on an empty nullable throws.
        var callerId = User.GetId();
        var conf = await apiContext.Configuration.GetIssueGeneralConfiguration();
        var userConditionalGroups = (await apiContext.UserConditionalGroupClient.GetAllForUserIdentityAsync(User.GetIdentityId().Value)).Select(x => x.Id).ToList();
        if (conf.CheckWorkLogCompletionBeforeClosing)
        {
            // A user who belongs to any excluded group switches the check off. Example: the check
            // is enabled, the excluded groups are [A] and the user is in [A, B], so the flag
            // becomes false and work logs are not read.
            if (conf.ExcludeUserGroupsFromCheckWorkLogCompletionBeforeClosing.Any(userConditionalGroups.Contains))
            {
                // The change applies only to the configuration object loaded in this method; since
                // it runs only when the flag is true, the negation always sets it to false.
                conf.CheckWorkLogCompletionBeforeClosing = !conf.CheckWorkLogCompletionBeforeClosing;
            }
        }
        if (conf.CheckWorkLogCompletionBeforeClosing)
        {
            var issueWorkLogs = (await apiContext.IssueWorkLogs.GetAllAsync(Request, issueId)).Content;
            var anyWorkLogNotStopped = issueWorkLogs.Any();
            // With the check active, an issue with no work logs at all blocks closing, reported as
            // success false.
            if (!anyWorkLogNotStopped)
            {
                return Json(new
                {
                    success = false
                });
            }
        }

        if (conf.SuggestPresentDayWorkLogCompletionBeforeClosing)
        {
            // The suggestion setting has its own exclusion list and is switched off in the same
            // way as the check above.
            if (conf.ExcludeUserGroupsFromSuggestPresentDayWorkLogCompletionBeforeClosing.Any(userConditionalGroups.Contains))
            {
                conf.SuggestPresentDayWorkLogCompletionBeforeClosing = !conf.SuggestPresentDayWorkLogCompletionBeforeClosing;
            }
        }
        if (conf.SuggestPresentDayWorkLogCompletionBeforeClosing)
        {
            var issueWorkLogs = (await apiContext.IssueWorkLogs.GetAllAsync(Request, issueId)).Content;
            // A log counts if it belongs to the caller and is either dated today by server local
            // time or has no stop time. Example: a log from yesterday with WorkStop null still
            // gives success true.
            var anyWorkLogNotStopped = issueWorkLogs.Any(x => x.PersonId == callerId && (x.WorkDate.Date == DateTime.Now.Date || !x.WorkStop.HasValue));

            return Json(new
            {
                success = anyWorkLogNotStopped
            });
        }
        else
        {
            // With the suggestion off, the result is a bare false rather than an object with a
            // success field, so callers must handle both shapes.
            return Json(false);
        }
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> GetOpenRelatedChildIssuesInfo(Guid issueId)
    {
        var conf = await apiContext.Configuration.GetIssueGeneralConfiguration();
        if (conf.CheckOpenChildIssueConditionBeforeClosing)
        {
            // When configured, closing is allowed only if the API returns no open related issues
            // for this issue.
            var openRelatedChildIssues = (await apiContext.Issues.GetAllOpenRelatedIssues(issueId)).Content;
            return Json(new
            {
                success = !openRelatedChildIssues.Any(),
                error = string.Join(",", openRelatedChildIssues.Select(x => x.Number?.ToString() ?? ""))
            });
        }
        else
        {
            return Json(new
            {
                success = true
            });
        }
    }

    [HttpGet]
    [MarkedAsSecured("This action is secured internally.")]
    public async Task<IActionResult> GetAllRelatedAssigneesInfo(Guid issueId)
    {
        var conf = await apiContext.Configuration.GetIssueGeneralConfiguration();
        if (conf.CheckAssigneeConditionBeforeClosing)
        {
            // Assignees are the persons linked to the issue through the relation context whose
            // system code is Assignee, so that context's id is resolved first.
            var context = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
            var assigneesInfo = (await apiContext.Persons.GetAllRelatedToIssue(issueId, context.Id));
            // The condition holds when at least one assignee exists.
            return Json(new
            {
                success = assigneesInfo.Any()
            });
        }
        else
        {
            return Json(new
            {
                success = true
            });
        }
    }
    #endregion
}
