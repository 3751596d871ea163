/*
 * Handles two help-desk ticket actions from the console UI, each answering with JSON that carries
 * a success flag. Closing a ticket can first refuse when workflow stage actions govern it, then
 * sends a close command that may carry a chosen closing status as an attribute value, and returns
 * joined error messages on failure. Collective commenting posts the same comment to each selected
 * ticket in turn, turning inline images into uploaded attachments and filling a $status
 * placeholder. If any comment fails, it re-renders the form with only the failed tickets left;
 * otherwise it reports success.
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
    /// <summary>
    /// When the flag is false, a ticket whose handling follows workflow stage actions is rejected
    /// before any close command is sent; passing true skips that check entirely.
    /// </summary>
    public async Task<IActionResult> CloseAllIssues(bool ignoreWorkflowStageActionsValidation, Guid id, Guid? closingIssueStatusId = null)
    {
        if (!ignoreWorkflowStageActionsValidation)
        {
            if (await ShowNotifyIfIsIssueServiceByWorkflowStageActions(id))
            {

                // The {0} placeholder is filled by plain string replacement with the ticket
                // number, which costs an extra fetch of the ticket.
                var detailMessagesDetails = _localizer["Action unavailable for ticket {0} - ticket handling follows workflow stage actions."].Value.Replace("{0}", (await apiContext.Issues.GetAsync(id)).Number);

                return JsonNotSucced(detailMessagesDetails);
            }
        }



        var request = new CloseIssueCommand { Id = id };


        // A closing status is attached only when the caller supplies one and the close-status
        // system attribute is found; otherwise the command goes out with no attribute values.
        if (closingIssueStatusId != null)
        {
            var closingIssueStatusAttribute = (await apiContext.IssueAttributeClient.GetAttributeBySystemCode(SystemAttributeCode.IssueCloseStatus));
            if (closingIssueStatusAttribute.Content != null)
            {
                request.AttributeValueList = new List<AttributeValueForManipulationDto>
                {
                    new AttributeValueForManipulationDto
                    {
                        // The status id travels in IdValue, and the attribute's data type is cast
                        // to int for the manipulation DTO.
                        AttributeId = closingIssueStatusAttribute.Content.Id, IdValue = closingIssueStatusId, DataType = (int)closingIssueStatusAttribute.Content.DataType
                    }
                };
            }
        }

        var result = await apiContext.Issues.Close(request);
        if (result.IsSuccess)
        {
            return JsonSucced();
        }


        // Only Error-level messages are kept, joined with HTML line breaks; with no metadata or no
        // messages the result is an empty string. For example, errors "A" and "B" give "A<br/>B".
        var detailMessages = string.Join("<br/>",
            result.Metadata?.Messages
                ?.Where(x => x.MessageLevel == ResultMessageLevel.Error)
                .Select(x => x.Message)
                .ToList() ?? new List<string>());


        // Line breaks inside single messages are also turned into <br/> so the client can show
        // them as HTML.
        return Json(new { succes = false, detailMessages = detailMessages.Replace("\r\n", "<br/>") });
    }
    
    public async Task<IActionResult> CollectiveComment(IssueCollectiveCommentFormVM model)
    {
        if (!ModelState.IsValid)
        {
            // Parameters gets a fresh instance so the partial view renders with default widget
            // parameters.
            model.Comment.Parameters = new IssueCommentsWidgetParameters();
            var viewHtml = await this.RenderViewAsync(nameof(CommentCollectively), model, partial: true);
            return Json(new { succes = false, viewHtml });
        }

        // When the comment is not forwarded, the subject, all recipient lists and forwarded
        // attachments are cleared, so none of what the form posted reaches the commands built
        // below.
        if (!model.Comment.ForwardTheComment)
        {
            model.Comment.RecipientMailSubject  = null;
            model.Comment.RecipientMails        = new List<string>();
            model.Comment.RecipientMailsCc      = new List<string>();
            model.Comment.RecipientMailsBcc     = new List<string>();
            model.Comment.IssueAttachmentOnForward = new List<Guid>();
        }

        var responses     = new List<ApiResponse<IssueCommentDto>>();
        var successIssueIds = new List<Guid>();

        // Set once any ticket passes the workflow check, whether or not its comment succeeds; it
        // decides whether the success notice is shown.
        var anyCreateIssueCommentCommands = false;
        foreach (var issueId in model.IssueIds)
        {
            // Tickets governed by workflow stage actions get no command and no entry in responses,
            // so they count neither as failed nor as succeeded.
            if (await ShowNotifyIfIsIssueServiceByWorkflowStageActions(issueId, IssuePanelType.CommentCollectively, true))
            {
                continue;
            }

            // The bag collects the inline images found in this ticket's content and is disposed
            // once this ticket's comment has been sent.
            using (var fileBag = new FormFileBag())
            {
                // Content is HTML-decoded first. Recipient lists come from the shared model, so
                // each ticket gets the same values, while the attachment list is built new for
                // each ticket from FileResourceIds, or empty when those are null.
                var createIssueCommentCommand = new CreateIssueCommentCommand
                {
                    Content                   = HttpUtility.HtmlDecode(model.Comment.Content),
                    IssueId                   = issueId,
                    KnowledgeBasePostId       = model.Comment.KnowledgeBasePostId, 
                    IsInternalEntry           = model.Comment.IsInternalEntry,
                    IssueStatusId             = model.Comment.IssueStatusId, 
                    IssueCommentTypeId        = model.Comment.IssueCommentTypeId,
                    RecipientMails            = model.Comment.RecipientMails,
                    RecipientMailsCc          = model.Comment.RecipientMailsCc,
                    RecipientMailsBcc         = model.Comment.RecipientMailsBcc,
                    RecipientMailSubject      = model.Comment.RecipientMailSubject,
                    IssueAttachmentOnForward  = model.Comment.IssueAttachmentOnForward,
                    Attachments               = model.FileResourceIds?.Select(c => new IssueCommentAttachmentDto { FileResourceId = c })
                        .ToList() ?? new List<IssueCommentAttachmentDto>()
                };

                #region duube upload fix
                // Inline images are replaced in the content and gathered into the bag, then
                // uploaded; each returned file resource id is added as a content attachment to
                // this ticket's own list only.
                var inlineImageReplacingService = new InlineImageReplacingService(apiContext, User.GetDralaDexId().Value, sharedStringLocalizer);
                createIssueCommentCommand.Content = inlineImageReplacingService.ReplaceAllImages(createIssueCommentCommand.Content, fileBag);
                var fileResourceFileNames = await inlineImageReplacingService.UploadFiles(fileBag);
                foreach (var s in fileResourceFileNames)
                {
                    var createIssueCommentAttachmentDto = new IssueCommentAttachmentDto
                    {
                        ContentAttachment = true,
                        FileResourceId    = s
                    };

                    createIssueCommentCommand.Attachments.Add(createIssueCommentAttachmentDto);
                }
                #endregion



                // The $status placeholder is matched case-insensitively: with a target status it
                // becomes that status's translated name, otherwise it is removed. For example,
                // "Now $STATUS" with a status named Closed becomes "Now Closed".
                if (createIssueCommentCommand.Content.IndexOf("$status", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    if (model.Comment.IssueStatusId is not null)
                    {
                        var archivedStatus               = await apiContext.IssueStatuses.GetAsync(model.Comment.IssueStatusId.Value);
                        createIssueCommentCommand.Content = Regex.Replace(createIssueCommentCommand.Content, "\\$status", archivedStatus.NameTranslated, RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        createIssueCommentCommand.Content = Regex.Replace(createIssueCommentCommand.Content, "\\$status", "", RegexOptions.IgnoreCase);
                    }
                }

                var response = await apiContext.IssueComments.CreateAsync(createIssueCommentCommand);
                if (response.Metadata?.Messages != null)
                {
                    foreach (var error in response.Metadata.Messages)
                    {
                        var issue    = await apiContext.Issues.GetAsync(issueId);
                        // Each message gets the ticket number appended, or the id when the number
                        // is null, so errors from different tickets can be told apart on one form.
                        error.Message += " (" + (issue?.Number ?? issue?.Id.ToString()) + ")";
                    }
                }
                
                if (response.IsSuccess)
                {
                    successIssueIds.Add(issueId);
                }

                responses.Add(response);
            }

            anyCreateIssueCommentCommands = true;
        }

        if (responses.Any(x => !x.IsSuccess))
        {
            // Every response is passed on, successful ones included, so each ticket's messages
            // reach the model state and the user.
            foreach (var response in responses)
            {
                await ApplyModelErrorsAndNotiffyUserAsync(response);
            }
            
            model.Comment.Parameters = new IssueCommentsWidgetParameters();
            //Due to validation, only successfully added comments are removed
            model.IssueIds.RemoveAll(x => successIssueIds.Contains(x));
            var viewHtml = await this.RenderViewAsync(nameof(CommentCollectively), model, partial: true);
            return Json(new { succes = false, viewHtml });
        }

        // When every ticket was skipped, no notice is shown, but the response still reports
        // success.
        if (anyCreateIssueCommentCommands)
        {
            await Notify(_localizer["Comment added successfully"]);
        }

        return Json(new { succes = true });
    }
    
}
