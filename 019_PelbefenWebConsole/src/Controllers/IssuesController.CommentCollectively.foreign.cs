/*
 * Adds the same comment to several issues at once.
 * ShowNotifyIfIsIssueServiceByWorkflowStageActions checks each issue id from the posted model, and
 * the issue is skipped when it returns true. Otherwise a CreateIssueCommentCommand is built from
 * the shared comment form and sent through apiContext. One success notification is shown at the
 * end if at least one comment was sent, and the action always returns a generic JSON success.
 */
using AutoMapper;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;

using NCalc;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.IssueComment;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;

using System.Net;
using System.Web;
using System.Xml.Linq;

namespace Pelbefen.Web.Console.Controllers
{
	public partial class IssuesController : FileUploadController
	{
	    // POST CommentCollectively: written against another comment command (CreateIssueCommentCommand.IssueAttachmentSource/NewFileAttachments/TempFileAttachmentsIds/Tagged*, IssueCommentFormVM.TaggedEmployees...) that this program lacks; the collective comment that builds is CollectiveComment (IssuesController.CloseAllAndCollectiveComment.cs).
		[AuthorizePolice(PermissionCode.PossibilityToAddIssueComments)]
		[HttpPost]
		public async Task<IActionResult> CommentCollectively(IssueCollectiveCommentFormVM model)
		{
			bool showSuccessNotify = false;
			foreach (var issueId in model.IssueIds)
			{
				// A true result skips only this issue; the loop goes on with the remaining ids.
				var skip = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(issueId, onlyIfWorkFlowActionHaveIsService: true);
				if (skip) continue;

				// Content is HTML-encoded before sending, and each tagged collection goes through
				// EmptyIfNull before it is projected to ids, emails or numbers.
				var cmd = new CreateIssueCommentCommand()
				{
					IssueId = issueId,
					Content = model.Comment.Content.HtmlEncode(),
					IssueCommentTypeId = model.Comment.IssueCommentTypeId,
					IssueAttachmentSource = model.Comment.IssueAttachmentSource,
					NewFileAttachments = model.Comment.NewFileAttachments,
					TempFileAttachmentsIds = model.Comment.TempFileAttachmentsIds,
					TempFileAttachmentsIdsToRemove = model.Comment.TempFileAttachmentsIdsToRemove,
					FileAttachmentIds = model.Comment.FileAttachmentIds,
					FileAttachmentIdsToRemove = model.Comment.FileAttachmentIdsToRemove,
					IsInternalEntry = model.Comment.IsInternalEntry,
					TaggedEmployeeIds = model.Comment.TaggedEmployees.EmptyIfNull().Select(x => x.Id).ToList(),
					TaggedEmails = model.Comment.TaggedEmails.EmptyIfNull().Select(x => x.Email).ToList(),
					TaggedViberNumbers = model.Comment.TaggedViberNumbers.EmptyIfNull().Select(x => x.Number).ToList(),
					TaggedMessengerIds = model.Comment.TaggedMessengerIds.EmptyIfNull().Select(x => x.Id).ToList(),
					TaggedTelephoneNumbers = model.Comment.TaggedTelephoneNumbers.EmptyIfNull().Select(x => x.NumbersJson).ToList(),
					TaggedGroupMembersEmails = model.Comment.GroupMembersEmails,
				};
				// The response is not inspected: the flag is set once the call returns, and an
				// exception stops the loop after earlier issues have already been sent their
				// comment.
				var apiResponse = await apiContext.IssueComments.CreateAsync(cmd);
				showSuccessNotify = true;
			}

			if (showSuccessNotify)
				await Notify(_localizer["Comment saved successfully!"].Value, ResultMessageLevel.Success);

			return JsonSucced();
		}
	}
}
