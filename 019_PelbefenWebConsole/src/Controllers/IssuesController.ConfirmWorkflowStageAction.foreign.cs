/*
 * Confirms a workflow stage action on an issue: the posted ConfirmIssueCommand goes through the
 * issues API client, and the outcome becomes a JSON answer. The action uses apiContext,
 * _localizer, Notify and JsonSucced, which it shares with the other IssuesController parts.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Http.Extensions;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;
using Microsoft.AspNetCore.Hosting;
using Pelbefen.Utilities.Others;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Pelbefen.Web.Console.Models.HelpDesk.IssueStatus;
using Microsoft.Extensions.Primitives;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Microsoft.AspNetCore.Mvc.Routing;
namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    // ConfirmIssueWorkflowStageActionType: calls IssueClient.ConfirmIssueWorkflowStageActionType (no such Web.API route) and a HandleResponse helper that stands nowhere; nothing calls it; issues are confirmed through ConfirmIssueForm (IssuesController.Forms.cs), which posts ConfirmIssueCommand to Issues/Confirm.
    /// <summary>
    /// Confirms the workflow stage action; on failure the response is handed to the shared handler
    /// instead of a plain JSON error.
    /// </summary>
    public async Task<IActionResult> ConfirmIssueWorkflowStageActionType(ConfirmIssueCommand command)
    {
        // The command is sent as bound, with no ModelState check first; IsSuccess alone chooses
        // the branch.
        var response = await apiContext.Issues.ConfirmIssueWorkflowStageActionType(command);
        if(response.IsSuccess){
            // Notify gets no message level here, unlike the other actions, which pass one
            // explicitly.
            await Notify(_localizer["Action confirmed"]);
            return JsonSucced();
        }
        return await HandleResponse(response);
    }
}
