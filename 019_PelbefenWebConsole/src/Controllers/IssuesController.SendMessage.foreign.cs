using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using System.Net;
using System.Text;
using System.Web;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Shared.Helpdesk.IssueActionParams;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Reports;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class IssuesController : FileUploadController
    {
        // SendMessage: written against another comment API (IssueCommentTypeOptions, IssueCommentFormVM.DralaDexId/NotifyAssigns/HtmlEditorType, IssueCommentClient.CreateWithResponseAsync, GetResultFormViewName) that this program lacks; nothing calls it; comments are added through AddComment (IssuesController.AddCommentAndStatus.cs).
        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToAddIssueComments)]
        public async Task<IActionResult> SendMessage(IssueCommentFormVM comment)
        {
            // On validation failure, an existing comment is reloaded only so its API errors reach
            // the model state. The form is then re-rendered from the posted values.
            if (!this.ModelState.IsValid)
            {
                ApiResponse<IssueCommentDto> existingCommentResponse = null;
                if (comment.Id.HasValue)
                {
                    existingCommentResponse = await this.apiContext.IssueComments.WithUserIdentity().WithAttachments().GetWithResponseAsync(comment.Id.Value);
                    existingCommentResponse.TrySetSuccessContent(comment.Id.Value);
                    await ApplyModelErrorsAndNotiffyUserAsync(existingCommentResponse);
                }

                // A comment type id that is a defined IssueCommentTypeOptions value selects the
                // typed form. A missing type id is treated as 0.
                var formViews = await ControllerExtensions.RenderViewAsync(
                   this,
                   Enum.IsDefined(typeof(IssueCommentTypeOptions), comment.IssueCommentTypeId ?? 0)
                       ? "_NewIssueCommentType"
                       : "_NewCommentForm",
                   comment
               );

                return Json(new
                {
                    success = false,
                    view = formViews
                });
            }

            var command = this.mapper.Map<CreateIssueCommentCommand>(comment);
            // The bag is disposed at the end of the action, after the inline images it holds have
            // been uploaded.
            using var contentfilesToUpload = new FormFileBag();

            var inlineImageReplacingService = new InlineImageReplacingService(this.apiContext, comment.DralaDexId, this.sharedStringLocalizer);
            // Inline images are taken out of the content and collected for upload. Each uploaded
            // file is then added as a content attachment, so it stays separate from attachments
            // the user picked.
            if (command.Content != null)
                command.Content = inlineImageReplacingService.ReplaceAllImages(command.Content, contentfilesToUpload);

            var uploadedContentFiles = await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
            foreach (var fileResourceId in uploadedContentFiles)
            {
                var newAttachment = new IssueCommentAttachmentDto
                {
                    ContentAttachment = true,
                    FileResourceId = fileResourceId
                };
                command.Attachments.Add(newAttachment);
            }

            // Only "Important" comments use the notify flag. Unticking "notify assigns" stops
            // e-mail to others, and a null flag still sends it.
            if (command.IssueCommentTypeId == (int)IssueCommentTypeOptions.Important)
                command.IsDoNotEmitEmailToOthers = comment.NotifyAssigns == false;

            var commentResponse = await this.apiContext.IssueComments.CreateWithResponseAsync(command);
            // The success content is read before the status checks, so it is null for failed
            // responses. The flags below then treat those responses as not public.
            var successContent = commentResponse.TrySetSuccessContentOrDefault();

            if (commentResponse.StatusCode == HttpStatusCode.Forbidden)
                return this.Forbid();

            // 401 is answered with Forbid as well, so the client gets the same result for "not
            // signed in" and "not permitted".
            if (commentResponse.StatusCode == HttpStatusCode.Unauthorized)
                return this.Forbid();

            var orHttpPost = Request.Method == "POST";
            string viewName = GetResultFormViewName(commentResponse, comment.HtmlEditorType, orHttpPost);
            // The last argument is true only when editing an existing comment and the chosen view
            // is a "Cancel" view.
            var views = await ControllerExtensions.RenderViewAsync(this, viewName, comment, comment.Id.HasValue && viewName.EndsWith("Cancel"));

            var result = commentResponse.TrySetObject(new
            {
                success = true,
                showMessageBoard = successContent?.IsInternalEntry == false
                    && comment.IssueCommentTypeId != (int)IssueCommentTypeOptions.Informative,
                clearStatus = !comment.Id.HasValue,
                view = views,
                commentId = successContent?.Id
            });

            return Json(result);
        }
    }
}
