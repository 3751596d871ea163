/*
 * Removes an issue's links to people, groups, configuration items, assets, organizations,
 * documents, cost centers, contacts and knowledge base solutions; each removal is a single API
 * call whose status must be 204 No Content, otherwise the action answers 400. It also lists an
 * issue's attachments and comments for Kendo grids, hiding portal attachments and internal
 * comments from non-agents, attaches and downloads files, including an anonymous download by
 * access key, and adds or removes the current user as an observer. Person and organization calls
 * first resolve a relation context by system code, because the API takes the context's id rather
 * than its code.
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
		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> RemovePersonAssignment(Guid issueId, Guid personId, Guid? contextId)
		{
			// Without a contextId the Assignee context is used; with one, that value is resolved
			// as a system code, not as a context id.
			var relContext = contextId == null ?  await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee) 
				: await apiContext.IssueRelationContexts.GetBySystemCodeAsync(contextId.Value);

			// The permission needed depends on the resolved context: Assignee and Observer each
			// have their own check, and any other context passes without a check in this action.
			if (relContext.SystemCode == IssuePersonRelationContextCode.Assignee && !User.HasPermission(PermissionCode.PossibilityToAssignAssigneePerson))
				return Forbid();
			if (relContext.SystemCode == IssuePersonRelationContextCode.Observer && !User.HasPermission(PermissionCode.PossibilityToRemoveObserver))
				return Forbid();

			// Any status other than 204, including other success codes, becomes a bare 400.
			var httpStatus = await apiContext.Issues.RemovePersonAssignment(issueId, personId, relContext.Id);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> RemoveAssigneePersonsNotBelongsToAssigneeGroup(Guid issueId)
		{
			// No assignee group means nothing to compare against, so the action answers 400
			// without removing anyone.
			var assigneeGroupId = await apiContext.Issues.GetAssigneeGroupId(issueId);
			if (assigneeGroupId == null)
				return BadRequest();

			var assignPersonContextId = await apiContext.IssueRelationContexts.GetIssueRelationContextIdByCode(IssuePersonRelationContextCode.Assignee);
			var assigneeGroupMemberIds = await apiContext.UserGroupClient.GetUserGroupMemberIds(assigneeGroupId.Value);
			var issueAssigneePersonIds = await apiContext.Issues.GetAssigneePersonIds(issueId);
			// Removes each assignee person who is not a member of the group. Example: assignees A,
			// B and C with group members B and D remove A and C. The loop stops at the first
			// failed removal and returns 400; persons removed before it stay removed.
			foreach (var personId in issueAssigneePersonIds.Where(x => !assigneeGroupMemberIds.Contains(x)))
			{
				var httpStatus = await apiContext.Issues.RemovePersonAssignment(issueId, personId, assignPersonContextId);
				if (httpStatus != HttpStatusCode.NoContent)
				{
					return BadRequest();
				}
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveIssueAssigneeGroupAssignment)]
		public async Task<IActionResult> RemoveAssigneeGroupAssignment(Guid issueId)
		{
			var httpStatus = await apiContext.Issues.RemoveAssigneeGroupAssignment(issueId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveIssueObserverGroupAssignment)]
		public async Task<IActionResult> RemoveObserverGroupAssignment(Guid issueId, Guid observerGroupId)
		{
			var httpStatus = await apiContext.Issues.RemoveObserverGroupAssignment(issueId, observerGroupId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem)]
		public async Task<IActionResult> RemoveConfigurationItemAssignment(Guid issueId, Guid configurationItemId)
		{
			var httpStatus = await apiContext.Issues.RemoveConfigurationItemAssignment(issueId, configurationItemId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem)]
		public async Task<IActionResult> RemoveAssetAssignment(Guid issueId, Guid assetId)
		{
			var httpStatus = await apiContext.Issues.RemoveAssetAssignment(issueId, assetId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewOrganizatinoIssuesList)]
		public async Task<IActionResult> RemoveOrganizationAssignment(Guid issueId, Guid organizationId, Guid? relationContextCode)
		{
			Guid? organizationRelationContextId;
			// relationContextCode is treated as a system code and resolved to a context id; when
			// absent, the Organization context's code is used instead.
			if (relationContextCode != null)
			{	
				var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync((Guid)relationContextCode);
				organizationRelationContextId = relContext.Id;
			}
			else
			{
				var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(OrganizationRelationContextCode.Organization);
				organizationRelationContextId = relContext.Id;
			}

			var httpStatus = await apiContext.Issues.RemoveOrganizationAssignment(issueId, organizationId, organizationRelationContextId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToAssignDocument)]
		public async Task<IActionResult> RemoveDocumentAssignment(Guid issueId, Guid documentId, Guid? contextId)
		{
			// A null contextId is passed on as is; how the API treats it is decided there.
			var httpStatus = await apiContext.Issues.RemoveDocumentAssignment(issueId, documentId, contextId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveIssueRelatedCostCenter)]
		public async Task<IActionResult> RemoveCostCenterAssignment(Guid issueId, Guid costCenterId, Guid? contextId)
		{
			var httpStatus = await apiContext.Issues.RemoveCostCenterAssignmentAsync(issueId, costCenterId, contextId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[MarkedAsSecured("This action is secured internally.")]
		public async Task<IActionResult> RemoveContactAssignment(Guid issueId, Guid contactId, Guid? contextId)
		{
			var httpStatus = await apiContext.Issues.RemoveContactAssignment(issueId, contactId, contextId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[AuthorizePolice(PermissionCode.PossibilityToAddIssueFromKnowledgeBasePost)]
		public async Task<IActionResult> RemoveIssueSolutionAssignment(Guid issueId, Guid knowledgeBasePostId)
		{
			var httpStatus = await apiContext.Issues.RemoveIssueSolutionAssignment(issueId, knowledgeBasePostId);
			if (httpStatus != HttpStatusCode.NoContent)
			{
				return BadRequest();
			}
			return NoContent();
		}

		[MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
		[AuthorizePolice(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList)]
		public async Task<JsonResult> AllRelatedFileAttachments([DataSourceRequest] DataSourceRequest request, Guid issueId, bool ommitContentAttachments = false, bool onlyContentAttachments = false, bool includeIssueCommentAttachments = false)
		{
			var models = mapper.Map<List<FileResourceVM>>(
				await apiContext.FileResources.GetAllForIssueAsync(issueId, ommitContentAttachments, onlyContentAttachments, includeIssueCommentAttachments));
			
			models.ForEach(x =>
			{
				// The URL-encoded name is stored separately, so download links can carry names
				// with spaces or special characters while Name stays readable.
				x.EncodedName = HttpUtility.UrlEncode(x.Name);
			});

			// Non-agents lose attachments whose source is Portal. Filtering happens before
			// ToDataSourceResult, so paging and the total count cover only what remains.
			if (!User.IsAgent())
			{
				var toRemove = models.Where(x => x.AttachmentSource == IssueAttachmentSource.Portal).ToList();
				foreach (var item in toRemove)
					models.Remove(item);
			}

			return Json(models.ToDataSourceResult(request));
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewIssueComments)]
		public async Task<JsonResult> AllRelatedComments([DataSourceRequest] DataSourceRequest request, Guid issueId)
		{
			var models = mapper.Map<List<IssueCommentVM>>(await apiContext.IssueComments.WithUserIdentity().WithAttachments().GetAllForIssueAsync(issueId));
			models.ForEach(x =>
			{
				// Comment content is HTML-decoded for display and every attachment name gets a
				// URL-encoded form for its download link.
				x.Content = HttpUtility.HtmlDecode(x.Content);
				x.Attachments.ForEach(a =>
				{
					a.FileResource.EncodedName = HttpUtility.UrlEncode(a.FileResource.Name);
				});
			});

			// Internal entries are removed for non-agents, then the list is sorted newest first;
			// the grid request's own paging and sorting are applied to this result afterwards.
			if (!User.IsAgent())
			{
				var toRemove = models.Where(x=>x.IsInternalEntry).ToList();
				foreach (var item in toRemove)
					models.Remove(item);
			}
			models = models.OrderByDescending(x => x.CreatedDate).ToList();
			return Json(models.ToDataSourceResult(request));
		}

		[AuthorizePolice(PermissionCode.AccessToPreviewIssueComments)]
		public async Task<JsonResult> AllRelatedCommentsForWidget([DataSourceRequest] DataSourceRequest request, Guid issueId)
		{
			// Both configuration bits default to false when unset, and together decide whether
			// comments from sub-issues are included for agents and for users.
			var includeCommentsFromSubTickets = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.ShowIssueCommentsFromSubIssues, false);
			var includeIssueCommentsFromSubIssuesForUser = await apiContext.Configuration.GetConfigurationBitValue(ConfigurationKey.ShowIssueCommentsFromSubIssuesForUser, false);

			var models = (await apiContext.IssueComments.GetIssueCommentWidgetDataList(issueId, includeCommentsFromSubTickets, includeIssueCommentsFromSubIssuesForUser))
			.Select(x => new IssueCommentWidgetDataVM(x)).ToList();

			models.ForEach(x =>
			{
				x.Content = x.Content;
				x.Attachments.ForEach(a =>
				{
					a.FileResource.EncodedName = HttpUtility.UrlEncode(a.FileResource.Name);
				});
				// Every row, including comments that came from a sub-issue, gets the requested
				// issue's id as ParentIssueId.
				x.ParentIssueId = issueId;
			});

			return Json(models.ToDataSourceResult(request));
		}

		[AuthorizePolice(PermissionCode.PossibilityToAddIssueRelatedFileAttachment)]
		public async Task<IActionResult> AssignAttachments(Guid parentDocumentId)
		{
			// The null-forgiving operator only silences the compiler; Value still throws if the
			// user has no such id. ApplyLimits sets the attachment limits from configuration.
			var model = new SelectIssueChildFileAttachmentsVM(User.GetDralaDexId() !.Value)
			{
				ParentDocumentId = parentDocumentId
			};
			model.ApplyLimits(await apiContext.Configuration.GetAttachmentsConfiguration());

			return PartialView("AssignAttachments", model);
		}

		[HttpPost]
		[AuthorizePolice(PermissionCode.PossibilityToAddIssueRelatedFileAttachment)]
		public async Task<IActionResult> AssignAttachments(SelectIssueChildFileAttachmentsVM model)
		{
			// Invalid input returns the form rendered again as a string, with success false, so
			// the client can replace the dialog contents.
			if (!ModelState.IsValid)
			{
				var actionJsonData = await this.RenderViewAsync("AssignAttachments", model, true);
				return Json(new { success = false, actionJsonData });
			}

			try
			{
				var command = new AssignAttachmentsToIssueCommand()
				{
					IssueId = model.ParentDocumentId,
					FileAttachmentIds = model.FileResourceIds
				};

				await apiContext.Issues.AssignFileAttachments(command);

			}
			catch (Exception ex)
			{
				// Any exception from the assign call is shown as a model-level error in the same
				// re-rendered form instead of failing the request.
				ModelState.AddModelError("", ex.Message);
				var actionJsonData = await this.RenderViewAsync("AssignAttachments", model, true);
				return Json(new { success = false, actionJsonData });
			}

			return Json(new { success = true });
		}

		[AuthorizePolice(PermissionCode.PossibilityToDownloadIssueRelatedAttachment)]
		public async Task<ActionResult> DownloadFile(Guid id, string name, bool inline = true)
		{
			using var os = logger.BeginScope("DownloadFile");
			// The log scope wraps both the fetch and the overload that builds the file result.
			logger.LogDebug($"File request, id:{id}, name:{name}, inline:{inline}");
	
			FileResponse fileResponse = await apiContext.FileResources.GetAsync(id);
			return await DownloadFile(fileResponse, name, logger);
		}

		[AllowAnonymous]
		public async Task<ActionResult> DownloadFileAnonymous(Guid id, string name, Guid tenantId, string accessKey)
		{
			// The key is decoded from Base64Url, then must match an issue for this tenant before
			// any file is read; the file itself is fetched with the same key and tenant.
			accessKey = Base64UrlEncoder.Decode(accessKey);

			var issue = await apiContext.Issues.GetAnonymousAsync(accessKey, tenantId);
			if (issue == null)
				return BadRequest();

			FileResponse fileResponse = await apiContext.FileResources.GetAnonymous(id, tenantId, accessKey);
			return await DownloadFile(fileResponse, name);
		}

		[AuthorizePolice(PermissionCode.PossibilityToRemoveFileAttachmentToAssetAssignment)]
		public async Task<IActionResult> RemoveFileAttachmentAssignment(Guid parentIssueId, Guid fileId)
		{
			ApiResponse response = await apiContext.Issues.RemoveFileAttachmentAssignmentAsync(parentIssueId, fileId);
			// A null response counts as success; a non-204 response notifies the client first and
			// then answers 400.
			if (response != null && response.StatusCode != HttpStatusCode.NoContent)
			{
				await NotiffyClientAsync(response, true);
				return BadRequest();
			}

			return NoContent();
		}

		[AuthorizePolice(PermissionCode.FullAccessToIssues)]
		public async Task<IActionResult> Observe(Guid issueId)
		{
			var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer);

			// AddAnotherAssigneePerson keeps the existing observers; the user is redirected to the
			// issue details whatever the API returned, with errors shown through the notification.
			var ssAssignPersons = await apiContext.Issues.AssignPersons(new AssignPersonsToIssueCommand
			{
				IssueId = issueId,
				PersonIds = new List<Guid>() { User.GetId() },
				RelationContextId = relContext.Id,
				AddAnotherAssigneePerson = true //we want to add more observers to one issue
			});
			await ApplyModelErrorsAndNotiffyUserAsync(ssAssignPersons);
			return RedirectToAction("Details", new { id = issueId });
		}

		[AuthorizePolice(PermissionCode.FullAccessToIssues)]
		public async Task<IActionResult> ObserveCollectively([FromBody] List<Guid> issueIds)
		{
			// The success message is shown once at the end, and only if at least one issue reached
			// the assign call, whatever that call returned. Example: three ids where two are
			// skipped still give one success message.
			bool showSuccessNotify = false;
			var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer);
			foreach (var issueId in issueIds)
			{
				// Issues for which this check returns true are skipped, with its notification
				// shown, and the loop moves on to the next id.
				var skip = await ShowNotifyIfIsIssueServiceByWorkflowStageActions(issueId, showNotification: true);
				if (skip) continue;

				var apiResponse = await apiContext.Issues.AssignPersons(new AssignPersonsToIssueCommand
				{
					IssueId = issueId,
					PersonIds = new List<Guid>(1) { User.GetId() },
					RelationContextId = relContext.Id,
					AddAnotherAssigneePerson = true //we want to add more observers to one issue
				});
				await ApplyModelErrorsAndNotiffyUserAsync(apiResponse);
				showSuccessNotify = true;
			}

			if (showSuccessNotify)
                await Notify(_localizer["Added to observers"].Value, ResultMessageLevel.Success);

            // The JSON result is always a success; per-issue problems reach the user only as
            // notifications.
            return JsonSucced();
		}

		[AuthorizePolice(PermissionCode.PossibilityToAddIssueComments)]
		[HttpGet]
		public async Task<IActionResult> CommentCollectively([FromQuery] List<Guid> issueIds)
		{
			// Builds one empty comment form to send to several issues. Status and comment type
			// start unset, the send button is hidden, and the issue ids travel beside the comment
			// in IssueCollectiveCommentFormVM.
			var model = new IssueCommentFormVM();

			var fileUploadModel = new SelectAttachmentsVM("Others/SelectAttachmentsView", "Issues", User.GetDralaDexId() !.Value);

			model.FileUpload = fileUploadModel.ApplyLimits(
				await apiContext.Configuration.GetAttachmentsConfiguration());

			model.IssueId = Guid.Empty; //to use the same partial view
			model.IsActive = true; //to use the same partial view

			model.IssueStatusId = null;
			model.IssueCommentTypeId = null;

			model.HideSendButton = true;
			model.Parameters = new IssueCommentsWidgetParameters(); //we want to display Comment Type select list
			model.FileUpload.HideLabel = true;

			return PartialView("CommentCollectively", new IssueCollectiveCommentFormVM()
			{
				IssueIds = issueIds,
				Comment = model
			});
		}

		[AuthorizePolice(PermissionCode.FullAccessToIssues)]
		public async Task<IActionResult> StopObserving(Guid issueId)
		{
			// The current user is removed from the Observer context; the returned status isn't
			// examined, and the redirect to details happens either way.
			var relContext = await apiContext.IssueRelationContexts.GetBySystemCodeAsync(IssuePersonRelationContextCode.Observer);
			var httpStatus = await apiContext.Issues.RemovePersonAssignment(issueId, User.GetId(), relContext.Id);
			return RedirectToAction("Details", new { id = issueId });
		}
	}
}
