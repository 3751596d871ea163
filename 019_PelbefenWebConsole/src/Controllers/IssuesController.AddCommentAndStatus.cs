/*
 * Controller actions that add a comment to an issue, unconfirm an issue and change its status.
 * Each action sends a command to apiContext and replies with JSON carrying an error flag.
 * AddComment validates the form and clears forwarding data when the comment is not forwarded. It
 * then swaps inline images in the HTML for uploaded files, attaches them, replaces placeholders
 * and only then creates the comment. Each action reports failure as error-level messages joined
 * with <br/>, with CRLF also turned into <br/>.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;

namespace Pelbefen.Web.Console.Controllers;

public partial class IssuesController : FileUploadController
{
    /// <summary>
    /// Returns error=false only after the create call succeeds; validation and API failures both
    /// return error=true with a list of messages.
    /// </summary>
    public async Task<IActionResult> AddComment(IssueCommentFormVM comment)
    {
        if (!ModelState.IsValid)
        {
            // Flattens the errors of every model-state entry into one list, so the client receives
            // all validation messages at once.
            var errorMessages = ModelState.Values.SelectMany(m => m.Errors).Select(e => e.ErrorMessage).ToList();
            return Json(new
            {
                error = true,
                message = errorMessages
            });
        }

        // Without forwarding, the subject, recipient lists and forwarded attachment ids are reset,
        // so no mail data typed into the form reaches the create command.
        if (!comment.ForwardTheComment)
        {
            comment.RecipientMailSubject = null;
            comment.RecipientMails = new List<string>();
            comment.RecipientMailsCc = new List<string>();
            comment.RecipientMailsBcc = new List<string>();
            comment.IssueAttachmentOnForward =  new List<Guid>();
        }

        // Collects the files produced by image replacement; the finally block disposes them even
        // when the upload or the API call throws.
        using var replacedFormFiles = new FormFileBag();
        try
        {
            // Attachments start from FileResourceIds, or from an empty list when that is null, so
            // the later Add calls always have a list to add to.
            var createCommand = new CreateIssueCommentCommand()
            {
                Content = System.Web.HttpUtility.HtmlDecode(comment.Content),
                IssueId = comment.IssueId,
                KnowledgeBasePostId = comment.KnowledgeBasePostId,
                IsInternalEntry = comment.IsInternalEntry,
                IssueStatusId = comment.IssueStatusId,
                IssueCommentTypeId = comment.IssueCommentTypeId,
                RecipientMails = comment.RecipientMails,
                RecipientMailsCc = comment.RecipientMailsCc,
                RecipientMailsBcc = comment.RecipientMailsBcc,
                RecipientMailSubject = comment.RecipientMailSubject,
                IssueAttachmentOnForward = comment.IssueAttachmentOnForward,
                Attachments = comment.FileResourceIds?.Select(x => new IssueCommentAttachmentDto { FileResourceId = x }).ToList() ?? new List<IssueCommentAttachmentDto>()
            };

            // Process inline images in HTML content
            var inlineImageService = new InlineImageReplacingService(apiContext, this.User.GetDralaDexId()!.Value, sharedStringLocalizer);
            createCommand.Content = inlineImageService.ReplaceAllImages(createCommand.Content, replacedFormFiles);
            // Only files gathered by ReplaceAllImages are uploaded; each returned id becomes an
            // attachment flagged ContentAttachment, unlike the ids chosen in the form.
            var createdGuids = await inlineImageService.UploadFiles(replacedFormFiles);
            foreach (var guid in createdGuids)
            {
                createCommand.Attachments.Add(new IssueCommentAttachmentDto { ContentAttachment = true, FileResourceId = guid });
            }

            // Runs after image replacement, so placeholders are filled in on the already rewritten
            // content.
            createCommand = await ReplaceCommentPlaceholders(createCommand);

            var rslt = await apiContext.IssueComments.CreateAsync(createCommand);
            if (!rslt.IsSuccess)
            {
                var seperator = "<br/>";
                // Only error-level messages are joined with <br/>; if the result has no messages,
                // an empty sequence is joined instead.
                var content = string.Join(seperator, rslt.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error)?.Select(x => x.Message) ?? Enumerable.Empty<string>());
                return Json(new
                {
                    error = true,
                    message =  new List<string>
                    {
                        content.Replace("\r\n", "<br/>")
                    }
                });
            }
        }
        finally
        {
            replacedFormFiles?.SafelyDisposeFilesInRepository();
        }

        return Json(new
        {
            error = false
        });
    }

    /// <summary>
    /// On failure the message is a single joined string, not a one-element list as in the other two
    /// actions.
    /// </summary>
    public async Task<IActionResult> UnconfirmIssue(UnconfirmIssueCommand command)
    {
        var res = await apiContext.Issues.Unconfirm(command);
        if (res.IsSuccess)
        {
            return JsonSucced();
        }

        var seperator = "<br/>";
        var content = string.Join(seperator, res.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error)?.Select(x => x.Message) ?? Enumerable.Empty<string>());
        return Json(new
        {
            error = true,
            message = content.Replace("\r\n", "<br/>")
        });
    }

    public async Task<IActionResult> ChangeIssueStatus(Guid issueId, Guid? statusId)
    {
        // A missing status counts as nothing to change and reports success without calling the
        // API.
        if (statusId == null)
        {
            return Json(new
            {
                error = false
            });
        }

        var updateCommand = new UpdateStatusOfIssueCommand()
        {
            Id = issueId,
            IssueStatusId = statusId
        };

        var response = await apiContext.Issues.UpdateStatus(updateCommand);

        // An error is returned only when the HTTP status is not OK and the result is also not
        // successful; either one alone leads to the success reply.
        if (!(response.StatusCode == System.Net.HttpStatusCode.OK) && !response.IsSuccess)
        {
            var seperator = "<br/>";
            var content = string.Join(seperator, response.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error)?.Select(x => x.Message) ?? Enumerable.Empty<string>());
            return Json(new
            {
                error = true,
                message = new List<string>
                {
                    content.Replace("\r\n", "<br/>")
                }
            });
        }

        return Json(new
        {
            error = false
        });
    }
}
