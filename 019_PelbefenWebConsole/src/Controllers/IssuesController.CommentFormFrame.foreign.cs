using Microsoft.AspNetCore.Mvc;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        // IssueCommentFormFrameAddSave: written against another portal's comment services (Maps, _filesService, _attachmentService, CreateMultipleDraftAttachmentsCommand, AppConfig, IssueCommentFormVM.FileBag, IssueCommentClient.Create/Get) that this program lacks; nothing calls it; comments are added through AddComment (IssuesController.AddCommentAndStatus.cs).
        [HttpPost]
        [AutoValidateAntiforgeryToken]
        public async Task<IActionResult> IssueCommentFormFrameAddSave(IssueCommentFormVM comment)
        {
            try
            {
            // An invalid model returns 400 with the ModelState before any file is uploaded or any
            // draft attachment is created.
            if (!ModelState.IsValid)
            {
                return new BadRequestObjectResult(ModelState);
            }

            try
            {
                CreateIssueCommentCommand addIssueCommentCommand = Maps.CreateIssueCommentCommand(comment);

                // With no files, the upload and draft-attachment calls are skipped, and the
                // command keeps whatever Attachments the mapping gave it.
                if (comment.FileBag.Files.Count != 0)
                {
                    // Files are uploaded first, and their ids are turned into draft attachments.
                    // This way the comment is created already carrying them.
                    List<Guid> upload = (await _filesService.UploadFilesAsync(comment.FileBag)).GetUploadedFileIds(x => x.Id = default);
                    addIssueCommentCommand.Attachments = await _attachmentService.CreateMultipleDraftAttachments(new CreateMultipleDraftAttachmentsCommand { FileIds = upload });
                }

                ApiResponse<IssueCommentDto> result = await apiContext.IssueComments.Create(addIssueCommentCommand);
                if (result.IsSuccess)
                    return PartialView("Form/IssueForm/Tabs/Issue_Comment/IssueCommentFormEmptyAsync");

                // A failed create reloads by IssueId. If that load succeeds, the edit frame is
                // shown again with a general validation message instead of an error status.
                ApiResponse<IssueCommentDto> result2 = await apiContext.IssueComments.Get(addIssueCommentCommand.IssueId);
                return result2.IsSuccess && result2.Content is not null
                    ? PartialView("Form/IssueForm/Tabs/Issue_Comment/IssueCommentFormFrameEditAsync", Maps.IssueCommentFormVM(result2.Content, new CommandResult
                    {
                        CommandTypeCode = AppConfig.Enums.CommandTypeCode.VALIDATION.ToString(),
                        Messages =
                        [
                            new ResultMessage
                            {
                                // The message is not tied to any field, so it shows as a
                                // form-level notice.
                                IsFieldSpecific = false,
                                FieldNames =[],
                                Message = AppConfig.Portal.CommentCannotBeSavedPleaseTryAgain
                            }
                        ]
                    }, id: result2.Content.Id))

                    : new BadRequestResult();
            }
            catch (Exception ex)
            {
                // This inner catch covers upload, attachment and API failures and answers with the
                // ModelState, not the exception text.
                return new BadRequestObjectResult(ModelState);
            }
        }
        catch (Exception ex)
            {
                // Only exceptions thrown outside the inner try reach here, and their message is
                // passed back in the 400 body.
                return new BadRequestObjectResult($"Error creating comment: {ex.Message}.");
            }
        }
    }
}
