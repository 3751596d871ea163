/*
 * Handles a posted form that assigns organizations to an issue. It validates the model, sends an
 * assignment command through the API client, merges any API errors into model state and answers
 * with JSON. On failure it re-renders the AssignOrganization view with the errors and returns that
 * markup as the error value. On success it returns result true only.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    // Approve: the copy that builds stands in IssuesController.StatusActionsAndApprovals.cs

    // ApproveAll: the copy that builds stands in IssuesController.StatusActionsAndApprovals.cs

    [HttpPost]
    public async Task<IActionResult> AssignOrganization(SelectIssueChildOrganizationVM model)
    {
        // Invalid input is rejected before any API call is made.
        if (!ModelState.IsValid)
        {
            string view = await this.RenderViewAsync("AssignOrganization", model, true);
            return Json(new
            {
                result = false,
                error = view
            });
        }

        try
        {
            // ParentIssueId becomes the command's IssueId, and the organization list and relation
            // context pass through unchanged.
            AssignOrganizationsToIssueCommand command = new AssignOrganizationsToIssueCommand
            {
                IssueId = model.ParentIssueId,
                OrganizationIds = model.OrganizationIds,
                RelationContextId = model.RelationContextId
            };
            ApiResponse<IssueDto> apiResponse = await apiContext.Issues.AssignOrganizations(command);
            // API errors are written into model state here, so the IsValid check below reflects
            // the server's answer.
            ApplyModelErrors(apiResponse, null);
            if (!ModelState.IsValid)
            {
                // A conflict whose first message says the organization is already assigned
                // replaces all collected errors with one localized message on the OrganizationIds
                // field.
                if (apiResponse.StatusCode == HttpStatusCode.Conflict)
                {
                    bool alreadyAssigned = apiResponse.Metadata != null
                        && (apiResponse.Metadata.Messages.FirstOrDefault()?.Message.Contains("is already assigned to issue with ID") ?? false);
                    if (alreadyAssigned)
                    {
                        // Clearing first keeps the raw API text from showing beside the localized
                        // message.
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
            // Any exception in the try block appears as a form-level error under the empty key.
            ModelState.AddModelError("", e.Message);
            string view = await this.RenderViewAsync("AssignOrganization", model, true);
            return Json(new
            {
                result = false,
                error = view
            });
        }

        // This point is reached only when both validity checks pass.
        return Json(new
        {
            result = true
        });
    }

    // Cancel: the copy that builds (with its permission check) stands in IssuesController.StatusActionsAndApprovals.cs
}
