/*
 * Serves the helpdesk issue pages: the signed-in details view, an anonymous path keyed by a tenant
 * id and access key, comment editing, and removal of issues, comments, assignments and checklist
 * items. Every read and write goes through the apiContext clients. Results become view models
 * through the mapper, or JSON objects with a success flag for script callers. The anonymous views
 * receive the key Base64Url-encoded and decode it before any API call. Both comment-writing
 * actions follow one order: HTML-decode the content, move inline images into a FormFileBag, upload
 * them, and append the returned ids as content attachments before sending the command.
 */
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
        /// <summary>
        /// Builds the details page once read access is confirmed. It loads the issue, its optional
        /// type, the questionnaire flag, forms to fill, observers, workflow settings and an
        /// optional approval to open, then records the preview.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.AccessToIssueDetails)]
        public async Task<IActionResult> Details(
            Guid id,
            Guid? dashboardId,
            [FromServices] IHtmlLocalizer<SharedResource> htmlLocalizer,
            bool openQuestionnaire = false,
            bool openWorkflowForm = false,
            int? issueAction = null,
            string issueActionParams = "",
            Guid? assessmentOnChangeViewDefinitionId = null,
            Guid? opinionOnChangeGridViewDefinitionId = null
        )
        {
            // Access to the issue is checked first. Only when that check fails is the issue fetched, so a missing issue yields 404
            // rather than 403.
            var hasAccess = await this.apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.Issue, id, AccessLevel.Read);
            if (!hasAccess)
            {
                var accessCheckResponse = await this.apiContext.Issues.GetWithResponseAsync(id);
                if (accessCheckResponse.StatusCode == HttpStatusCode.NotFound)
                    return this.NotFound();

                // This branch is reached for every status other than 404, including a successful
                // fetch, so a readable issue without conditional-group access still gets the error
                // notice and a 403.
                await this.Notify(this.sharedStringLocalizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return this.Forbid();
            }

            ApiResponse<IssueDto> issueResponse = await this.apiContext.Issues.GetWithResponseAsync(id);
            // Response errors are applied before the status checks below, so this runs for 403 and
            // 404 responses too.
            await ApplyModelErrorsAndNotiffyUserAsync(issueResponse);

            if (issueResponse.StatusCode == HttpStatusCode.Forbidden)
                return this.Forbid();

            if (issueResponse.StatusCode == HttpStatusCode.NotFound)
                return this.NotFound();

            var issue = issueResponse.Content;

            IssueTypeDto issueType = null;
            // With no issue type, issueType stays null and IssueTypeCode is left null in the
            // model.
            if (issue.IssueTypeId.HasValue)
                issueType = await this.apiContext.IssueTypes.GetAsync(issue.IssueTypeId.Value);

            // The questionnaire check uses the issue's current status id, so the flag depends on
            // the stage the issue is in now.
            bool hasQuestionnaire = await IssueHasQuestionnaire(issue.Id, issue.IssueStatusId);

            var issueVM = this.mapper.Map<IssueVM>(issue);
            var model = new IssueDetailsVM
            {
                Issue = issueVM,
                DashboardId = dashboardId,
                IssueTypeCode = issueType?.SystemTypeCode,
                OpenQuestionnaire = openQuestionnaire,
                OpenWorkflowForm = openWorkflowForm,
                IssueAction = issueAction,
                AssessmentOnChangeViewDefinitionId = assessmentOnChangeViewDefinitionId,
                OpinionOnChangeGridViewDefinitionId = opinionOnChangeGridViewDefinitionId,
                HasQuestionnaire = hasQuestionnaire
            };

            // Forms are requested for the current person, and only the first form's id is kept;
            // WorkflowFormId is null when the list is empty.
            var availableFormsToFill = await this.apiContext.WorkflowClient.AllForms(id, this.User.GetPersonId(), true);

            model.WorkflowFormId = availableFormsToFill.FirstOrDefault()?.Id;
            var observerIds = await this.apiContext.Issues.GetObserverIds(id);
            // Observer ids are compared with User.GetId(), while the forms and approvals calls use
            // User.GetPersonId().
            model.ObservingByLoggedUser = observerIds.Any(x => x == this.User.GetId());

            if (issueVM.WorkflowId.HasValue)
            {
                var workflow = await this.GetWorkflow(issueVM.WorkflowId.Value);
                model.IsIssueServiceByWorkflowStageActions = workflow.IsIssueServiceByWorkflowStageActions;
                // A missing exclusion list is replaced by an empty one, so the view can enumerate
                // it without a null check.
                model.WidgetsExcludedFromStageActionDisabling = workflow.Parameters.WidgetsExcludedFromStageActionDisabling ?? new();
            }

            // Enum.IsDefined filters out query values that match no EventType member. For such a
            // value the whole action block is skipped and no approval is opened.
            if (issueAction.HasValue && Enum.IsDefined(typeof(EventType), issueAction.Value))
            {
                var eventType = (EventType)issueAction.Value;
                var actionParams = DeserializeActionParams(eventType, issueActionParams);

                switch (eventType)
                {
                    case EventType.ApproveIssue:
                    case EventType.RejectIssue:
                        // Only ApproveIssue and RejectIssue use their parameters, and only when
                        // they deserialize to IssueApprovalIdToOpenParam; every other event is
                        // ignored.
                        if (actionParams is IssueApprovalIdToOpenParam param)
                        {
                            var appprovals = (await this.apiContext.WorkflowClient.AllApprovals(id, this.User.GetPersonId(), true)).Content;
                            // The requested approval is opened only if it is among the current
                            // person's approvals. For example, an id present in the link but
                            // absent from that list leaves IssueApprovalIdToOpen unset.
                            if (param.IssueApprovalIdToOpen.HasValue && appprovals.Any(x => x.Id == param.IssueApprovalIdToOpen.Value))
                            {
                                model.IssueApprovalIdToOpen = param.IssueApprovalIdToOpen;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // The preview is recorded only on the normal render path; the early 403 and 404
            // returns skip it.
            await this.apiContext.Issues.UserPreviewIssue(id);
            return View(model);
        }

        /// <summary>
        /// Asks ExistsIssueForm whether a questionnaire form exists for the issue in the given
        /// status, then reads ExistsForm from the returned JSON value through dynamic binding. A
        /// null result, a null value, or a value that cannot be read all give false.
        /// </summary>
        private async Task<bool> IssueHasQuestionnaire(Guid issueId, Guid? issueStatusId)
        {
            JsonResult JSON = await ExistsIssueForm(issueId, (int)FormDefinitionType.IssueQuestionnaire, issueStatusId, false);
            if (JSON == null || JSON.Value == null)
                return false;

            dynamic json = JSON.Value;
            try
            {
                // Dynamic binding throws at runtime when Value has no ExistsForm member or it
                // cannot convert to bool; the catch below turns that into false.
                return json.ExistsForm;
            }
            catch
            {
                return false;
            }
        }

        [AllowAnonymous]
        public async Task<IActionResult> GoToAnonymousIssue(Guid tenantId)
        {
            // An empty tenant Guid cannot be used for an anonymous lookup, so the request goes to
            // the login page instead.
            if (tenantId == default)
            {
                return this.RedirectToAction("Login", "Accounts");
            }

            var model = new GoToAnonymousIssueVM
            {
                TenantId = tenantId
            };

            return View(model);
        }

        /// <summary>
        /// Checks the entered access key for the tenant. A found issue sets KeyIsValid and
        /// redisplays the same view; a null result or any exception falls through to one fixed
        /// form-level error.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public async Task<IActionResult> GoToAnonymousIssue(GoToAnonymousIssueVM model)
        {
            if (!this.ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                var issue = await this.apiContext.Issues.GetAnonymousAsync(model.AccessKey, model.TenantId);

                if (issue != null)
                {
                    model.KeyIsValid = true;
                    return View(model);
                }
            }
            catch (Exception)
            {
            }

            this.ModelState.AddModelError("", "Błędny kod dostępu");
            return View(model);
        }

        [AllowAnonymous]
        public async Task<IActionResult> DetailsAnonymous(Guid tenantId, string accessKey)
        {
            // The key arrives Base64Url-encoded. The decoded value is used for both API calls and
            // is also stored in the model and the upload settings.
            accessKey = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Decode(accessKey);
            var issue = await this.apiContext.Issues.GetAnonymousAsync(accessKey, tenantId);
            // Comments are requested with user identity and attachments so the mapped view models
            // carry authors and files.
            var comments = await this.apiContext.IssueComments.WithUserIdentity().WithAttachments().GetAllForIssueAnonymousAsync(accessKey, tenantId);

            var model = new IssueAnonymousDetails
            {
                DralaDexId = tenantId,
                Subject = issue.Subject,
                Issue = this.mapper.Map<IssueVM>(issue),
                IssueId = issue.Id,
                Comments = this.mapper.Map<List<IssueCommentVM>>(comments),
                Description = issue.Description,
                AccessKey = accessKey,
                CommentForm = new()
                {
                    DralaDexId = tenantId,
                    IssueId = issue.Id,
                    FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", "Issues", tenantId)
                    {
                        AccessToken = accessKey
                    }
                }
            };

            // Comments with a null attachment list are skipped, and so are attachments without a
            // FileResource. Each remaining name is URL-encoded, with null treated as empty; for
            // example "a b.pdf" becomes "a+b.pdf".
            foreach (var comment in model.Comments)
            {
                if (comment.Attachments == null)
                    continue;

                foreach (var attachment in comment.Attachments.Where(x => x.FileResource != null))
                {
                    attachment.FileResource.EncodedName = HttpUtility.UrlEncode(attachment.FileResource.Name ?? "");
                }
            }

            return View(model);
        }

        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> SendAnonymousMessage(string accessKey, IssueAnonymousCommentFormVM comment)
        {
            // The key is decoded before validation, so it is already in raw form for the inline
            // image service and the create call.
            accessKey = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Decode(accessKey);
            if (!this.ModelState.IsValid)
            {
                return Json(new
                {
                    success = false,
                    message = this.ModelState.ToString()
                });
            }

            Guid? commentId;
            // The bag is disposed when this block ends, after the upload and the create call have
            // both finished with its files.
            using (var contentfilesToUpload = new FormFileBag())
            {
                // Content is HTML-decoded before image replacement. Attachments start from the
                // chosen FileResourceIds, or an empty list, so inline uploads can be appended.
                var command = new CreateAnonymousIssueCommentCommand
                {
                    DralaDexId = comment.DralaDexId,
                    Content = HttpUtility.HtmlDecode(comment.Content),
                    IssueId = comment.IssueId,
                    Attachments = comment.FileResourceIds?.Select(x => new IssueCommentAttachmentDto { FileResourceId = x }).ToList()
                        ?? new List<IssueCommentAttachmentDto>()
                };

                // The service receives the tenant id and the decoded access key, so uploads run
                // under the anonymous key rather than a signed-in user.
                var inlineImageReplacingService = new InlineImageReplacingService(this.apiContext, comment.DralaDexId, this.sharedStringLocalizer, accessKey);
                // ReplaceAllImages rewrites the content and collects the images into the bag. It
                // must run before UploadFiles, which uploads what the bag holds.
                command.Content = inlineImageReplacingService.ReplaceAllImages(command.Content, contentfilesToUpload);

                var uploadedContentFiles = await inlineImageReplacingService.UploadFiles(contentfilesToUpload);
                // Each uploaded inline image is marked ContentAttachment, which separates it from
                // the attachments the user picked.
                foreach (var fileResourceId in uploadedContentFiles)
                {
                    var newAttachment = new IssueCommentAttachmentDto
                    {
                        ContentAttachment = true,
                        FileResourceId = fileResourceId
                    };
                    command.Attachments.Add(newAttachment);
                }

                var commentResponse = await this.apiContext.IssueComments.CreateAnonymousAsync(command, accessKey);
                // When the returned id equals the issue id, commentId is sent back as null. Any
                // other id is returned as the new comment's id.
                commentId = commentResponse.Content.Id != command.IssueId
                    ? commentResponse.Content.Id
                    : null;
            }

            return Json(new
            {
                success = true,
                commentId = commentId
            });
        }

        /// <summary>
        /// Loads the comment with identity and attachments and copies four of its fields into the
        /// form that the partial view renders.
        /// </summary>
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToEditIssueComment)]
        public async Task<IActionResult> EditComment(Guid id)
        {
            var comment = await this.apiContext.IssueComments.WithUserIdentity().WithAttachments().GetAsync(id);
            var model = new IssueCommentFormVM
            {
                IsInternalEntry = comment.IsInternalEntry,
                IssueStatusId = comment.IssueStatusId,
                IssueCommentTypeId = comment.IssueCommentTypeId,
                Content = comment.Content
            };

            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToEditIssueComment)]
        public async Task<IActionResult> EditComment(IssueCommentFormVM model)
        {
            // An invalid form is returned as the re-rendered partial inside JSON, so the caller
            // can swap it in; the same shape is used after API errors and exceptions.
            if (!this.ModelState.IsValid)
            {
                string viewToJson = await ControllerExtensions.RenderViewAsync(this, "EditComment", model, true);
                return Json(new
                {
                    success = false,
                    view = viewToJson
                });
            }

            try
            {
                // The command's attachment list holds only the inline images found in the content,
                // which are added below.
                var command = new UpdateIssueCommentCommand
                {
                    Id = model.Id.GetValueOrDefault(),
                    Content = HttpUtility.HtmlDecode(model.Content),
                    IsInternalEntry = model.IsInternalEntry,
                    Attachments = new List<IssueCommentAttachmentDto>()
                };

                using var contentfilesToUpload = new FormFileBag();
                // The tenant comes from the signed-in user, and no access key is passed, unlike
                // the anonymous path.
                var inlineImageReplacingService = new InlineImageReplacingService(this.apiContext, this.User.GetDralaDexId().Value, this.sharedStringLocalizer);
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

                var apiResponse = await this.apiContext.IssueComments.UpdateAsync(command, model.Id.Value);
                // API errors are copied into ModelState, so the second IsValid check below catches
                // a rejected update.
                ApplyModelErrors(apiResponse);

                if (!this.ModelState.IsValid)
                {
                    string viewToJson = await ControllerExtensions.RenderViewAsync(this, "EditComment", model, true);
                    return Json(new
                    {
                        success = false,
                        view = viewToJson
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception's message is shown as a form-level error in the re-rendered
                // partial.
                this.ModelState.AddModelError("", ex.Message);
                string viewToJson = await ControllerExtensions.RenderViewAsync(this, "EditComment", model, true);
                return Json(new
                {
                    success = false,
                    view = viewToJson
                });
            }

            return Json(new
            {
                success = true
            });
        }

        /// <summary>
        /// Maps the categories to view models and converts them into dropdown tree items. Cast
        /// throws if any IssueCategoryVM does not implement IDropDownTreeItemModel.
        /// </summary>
        private async Task<List<DropDownTreeItemModel>> GetIssueCategories()
        {
            var issueCategoriesDtos = await this.apiContext.IssueCategories.GetAllAsync();
            var issueCategories = this.mapper.Map<List<IssueCategoryVM>>(issueCategoriesDtos);
            var dropdownTreeItemModelConverter = new DropDownTreeItemModelConverter();
            return dropdownTreeItemModelConverter.Convert(issueCategories.Cast<IDropDownTreeItemModel>().ToList());
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToRemoveIssue)]
        public async Task<IActionResult> Remove(Guid id)
        {
            var command = new DeleteIssueCommand { Id = id };
            // The result of the removal call is not inspected; the action always redirects to
            // Index afterwards.
            await this.apiContext.Issues.MarkAsRemovedIssue(command);
            return this.RedirectToAction(nameof(Index));
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToRemoveIssue)]
        public async Task<IActionResult> RemoveCollectively([FromBody] IssueVM[] issues)
        {
            // Issues are marked one at a time in array order. Id.Value throws for an entry without
            // an id, which ends the loop after the earlier issues were already marked.
            foreach (var issue in issues)
            {
                var command = new DeleteIssueCommand { Id = issue.Id.Value };
                await this.apiContext.Issues.MarkAsRemovedIssue(command);
            }
            return JsonSucced();
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToRemoveIssueComments)]
        public async Task<IActionResult> RemoveIssueComment(Guid id)
        {
            var apiResponse = await this.apiContext.IssueComments.RemoveAsync(id);
            // Only 204 counts as success. Otherwise the first error from the response is returned,
            // or null when there is no error list or it is empty.
            if (apiResponse.StatusCode != HttpStatusCode.NoContent)
            {
                var errorMessage = apiResponse.GetErrorList()?.FirstOrDefault();
                return Json(new
                {
                    success = false,
                    message = errorMessage
                });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToEditIssue)]
        public async Task<IActionResult> RemoveIssueAssignment(Guid parentIssueId, Guid issueId, Guid? contextId = null)
        {
            // The optional contextId is passed through to the API unchanged; success again means a
            // 204 response.
            var apiResponse = await this.apiContext.Issues.RemoveIssueAssignment(parentIssueId, issueId, contextId);
            if (apiResponse.StatusCode != HttpStatusCode.NoContent)
            {
                var errorMessage = apiResponse.GetErrorList()?.FirstOrDefault();
                return Json(new
                {
                    success = false,
                    message = errorMessage
                });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(Pelbefen.Shared.PermissionCode.PossibilityToEditIssue)]
        [MarkedAsSecured("This action is secured internally.", Pelbefen.Shared.PermissionCode.None, null)]
        public async Task<IActionResult> RemoveIssueChecklistItem(Guid issueId, Guid taskId)
        {
            // Unlike the sibling removals, a failure here returns a bare 400 with no message, and
            // success returns 204 with no JSON body.
            var statusCode = await this.apiContext.Issues.RemoveIssueChecklistItem(issueId, taskId);

            if (statusCode != HttpStatusCode.NoContent)
                return this.BadRequest();
            return this.NoContent();
        }
    }
}
