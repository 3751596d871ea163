using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    public async Task<IActionResult> Approve(Guid approvalId)
    {
        ApproveIssueCommand request = new ApproveIssueCommand
        {
            Id = approvalId
        };
        ApiResponse apiResponse = await aajb.Issues.Approve(request);
        if (apiResponse.IsSuccess)
        {
            return JsonSucced();
        }

        List<string>? errors = apiResponse.Metadata?.Messages?
            .Where(x => x.MessageLevel == ResultMessageLevel.Error)
            .Select(x => x.Message)
            .ToList();
        // Error messages are joined with <br/>, and CRLFs inside each message become <br/> too, so
        // the client can show them as HTML; with no error messages the error text is empty.
        string text = string.Join("<br/>", errors ?? new List<string>());
        return Json(new
        {
            result = false,
            error = text.Replace("\r\n", "<br/>")
        });
    }

    /// <summary>
    /// Approves, one at a time, every approval the signed-in person still has pending on the issue;
    /// stops at the first failure, so approvals handled before it stay approved.
    /// </summary>
    public async Task<IActionResult> ApproveAll(Guid issueId)
    {
        ApiResponse<List<IssueApprovalDto>> approvalsResponse = await aajb.WorkflowClient.AllApprovals(issueId, User.GetPersonId(), true);
        // The listing response's success is not checked; an empty list falls through to success
        // without approving anything.
        List<IssueApprovalDto> approvals = approvalsResponse.Content;
        ApproveIssueCommand command = new ApproveIssueCommand();
        foreach (IssueApprovalDto approval in approvals)
        {
            // One command object is reused, and only its Id changes for each approval.
            command.Id = approval.Id;
            ApiResponse apiResponse = await aajb.Issues.Approve(command);
            if (!apiResponse.IsSuccess)
            {
                List<string>? errors = apiResponse.Metadata?.Messages?
                    .Where(x => x.MessageLevel == ResultMessageLevel.Error)
                    .Select(x => x.Message)
                    .ToList();
                string text = string.Join("<br/>", errors ?? new List<string>());
                return Json(new
                {
                    result = false,
                    error = text.Replace("\r\n", "<br/>")
                });
            }
        }

        return JsonSucced();
    }

    public async Task<IActionResult> AssignOrganization(SelectIssueChildOrganizationVM model)
    {
        if (!ModelState.IsValid)
        {
            // The re-rendered form goes back in the error field, so the client can replace the
            // dialog with it.
            string view = await this.RenderViewAsync("AssignOrganization", model, true);
            return Json(new
            {
                result = false,
                error = view
            });
        }

        try
        {
            AssignOrganizationsToIssueCommand command = new AssignOrganizationsToIssueCommand
            {
                IssueId = model.ParentIssueId,
                OrganizationIds = model.OrganizationIds,
                RelationContextId = model.RelationContextId
            };
            ApiResponse<IssueDto> apiResponse = await aajb.Issues.AssignOrganizations(command);
            // Server-side errors are copied into ModelState, so a valid form can become invalid
            // here and take the re-render path.
            ApplyModelErrors(apiResponse, null);
            if (!ModelState.IsValid)
            {
                if (apiResponse.StatusCode == HttpStatusCode.Conflict)
                {
                    // Only a Conflict whose first message contains this exact server text is
                    // treated as a duplicate link; any other conflict keeps the errors
                    // ApplyModelErrors added.
                    bool alreadyAssigned = apiResponse.Metadata != null
                        && (apiResponse.Metadata.Messages.FirstOrDefault()?.Message.Contains("is already assigned to issue with ID") ?? false);
                    if (alreadyAssigned)
                    {
                        // Clearing drops the raw server error so the form shows only the localized
                        // message on OrganizationIds.
                        ModelState.Clear();
                        ModelState.AddModelError("OrganizationIds", _localizer["Organization is already assigned to this issue!"].Value);
                    }
                }

                string view = await this.RenderViewAsync("AssignOrganization", model, true);
                return Json(new
                {
                    result = false,
                    error = view
                });
            }
        }
        catch (Exception e)
        {
            // Exceptions from the call are shown as a form-level error in the re-rendered view
            // instead of being thrown.
            ModelState.AddModelError("", e.Message);
            string view = await this.RenderViewAsync("AssignOrganization", model, true);
            return Json(new
            {
                result = false,
                error = view
            });
        }

        return Json(new
        {
            result = true
        });
    }

    public async Task<IActionResult> Cancel(CancelIssueCommand command)
    {
        ApiResponse apiResponse = await aajb.Issues.Cancel(command);
        if (apiResponse.IsSuccess)
        {
            return JsonSucced();
        }

        List<string>? errors = apiResponse.Metadata?.Messages?
            .Where(x => x.MessageLevel == ResultMessageLevel.Error)
            .Select(x => x.Message)
            .ToList();
        string text = string.Join("<br/>", errors ?? new List<string>());
        return Json(new
        {
            result = false,
            error = text.Replace("\r\n", "<br/>")
        });
    }
}
