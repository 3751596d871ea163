/*
 * Rule action that copies the latest comment of a ticket into the linked Jira issue. It fills
 * placeholders in the configured body and uploads comment attachments not yet in Jira, linking
 * them in the text. It then converts the HTML body to plain text, adds and saves the comment, and
 * stores the Jira comment id locally. Every failure is caught, so the result is "Ok", an
 * already-sent message or the exception text.
 */
using HtmlAgilityPack;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Atlassian.Jira;

using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

using System.Net.Http.Json;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddJiraCommentActionParams
{
	public string Body { get; set; }
	public bool WithAttachments { get; set; }
}
public class AddJiraCommentAction : IssueAction, IRuleAction<string>
{
	public bool IsQueuable { get; set; } = true;

	private readonly AddJiraCommentActionParams _params;
	private readonly ILogger<AddJiraCommentAction> _logger;

	public AddJiraCommentAction(Guid issueId, DAOContext context) :
		base(issueId, context)
	{

	}

	public AddJiraCommentAction(Guid issueId, AddJiraCommentActionParams _params, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId, DAOContext context, IServiceProvider serviceProvider) :
		base(issueId, ruleActionId, ruleId, workflowNodeId, context)
	{
		this._logger = serviceProvider.GetService<ILogger<AddJiraCommentAction>>();
		this._params = _params;
	}

	/// <summary>
	/// Queuing stores the serialized parameters instead of running the action now.
	/// </summary>
	public Task AddToQueueAsync()
	{
		return AddToQueueAsync(JsonConvert.SerializeObject(this._params), true);
	}

	public async Task<string> DoActionWithResultAsync()
	{
		try
		{
			var baseUrl = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl)).Data?.FirstOrDefault()?.Value;
			var username = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername)).Data?.FirstOrDefault()?.Value;
			var password = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword)).Data?.FirstOrDefault()?.Value;

			var pelbefenIssue = (await context.IssueRepository.GetAsync(issueId)).Data[0];
			// Only the last comment is sent, loaded with its attachments' file resources; a
			// missing ticket or comment raises an exception that ends in the catch below.
			var pelbefenComment = (await context.IssueCommentRepository.GetLastForIssueAsync(pelbefenIssue.Id, new DataQuery().AddWith("Attachments.FileResource"))).Data?.FirstOrDefault();

			// A comment that already carries a Jira id is not sent again.
			if (!string.IsNullOrWhiteSpace(pelbefenComment.JiraCommentId))
			{
				return $"PELBEFEN comment {pelbefenComment.Id} is already in Jira - {pelbefenComment.JiraCommentId}";
			}

			var jira = Atlassian.Jira.Jira.CreateRestClient(baseUrl, username, password);
			var fp = new FieldsWithPlaceholders() { Contents = _params.Body, To = "", Subject = "" };
			// Placeholders are filled with the default language code, and the result is written
			// back into the parameters.
			fp = await ReplacePlaceholderFields(fp, default(LanguageCode), new FieldsWithPlaceholdersOptions(issueId));
			this._params.Body = fp.Contents;

			var issue = await jira.Issues.GetIssueAsync(pelbefenIssue.JiraIssueId);
			var fileService = new FileResourceService(context);

			var attachmentMarkup = new StringBuilder();

			var jiraService = await new JiraService(context, _logger).Initialize();

			var attachments = new List<Domain.Entities.FileResource>();
			bool withJiraAttachments = this._params.WithAttachments;

			if (withJiraAttachments)
			{
				foreach (var issueAttachment in pelbefenComment.Attachments)
				{
					// Files already marked as in Jira are left out, so they are not uploaded
					// twice.
					if(!await context.FileResourceRepository.IsInJira(issueAttachment.FileResourceId))
					{
						var attachment = await fileService.GetFileResource(issueAttachment.FileResourceId);
						attachments.Add(attachment);
					}
				}

				// Each result maps the key passed to EditJiraAttachmentId to the Jira name and id;
				// the name becomes "[^name]", Jira's markup for referring to an attachment.
				var createdJiraAttachments = await jiraService.Issues.UploadAttachmentsAsync(issue.JiraIdentifier, attachments);

				foreach (var createdJiraAttachment in createdJiraAttachments)
				{
					attachmentMarkup.AppendLine($"[^{createdJiraAttachment.Value.attachmentName}]");
					await context.FileResourceRepository.EditJiraAttachmentId(createdJiraAttachment.Key, createdJiraAttachment.Value.attachmentId);
				}
			}

			if (withJiraAttachments)
				this._params.Body += "\n\n" + attachmentMarkup.ToString();

			var comment = new Comment
			{
				Author = username,
				Body = this._params.Body
			};

			// Paragraphs become their content plus a blank line and <br> tags become newlines
			// before the remaining HTML is stripped, so line breaks survive.
			comment.Body = System.Text.RegularExpressions.Regex.Replace(
			comment.Body,
			@"<p.*?>(.*?)</p>",
			"$1\n\n",
			System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

			comment.Body = System.Text.RegularExpressions.Regex.Replace(
				comment.Body,
				@"<br\s*/?>",
				"\n",
				System.Text.RegularExpressions.RegexOptions.IgnoreCase);

			// Images become attachment references named by the last segment of src with "cid:"
			// removed: "cid:image001.png" gives "[^image001.png]", and a missing src gives "[^bad
			// image]".
			comment.Body = comment.Body.StripHtmlAndTryReplaceImages(
				node => $"[^{node.Attributes["src"]?.Value?.Replace("cid:", "").Split('/').LastOrDefault() ?? "bad image"}]"
			);


			// Entities are decoded only after the tags are gone, so text such as &lt;b&gt; stays
			// as literal text instead of being stripped.
			comment.Body = System.Web.HttpUtility.HtmlDecode(comment.Body);
			var createdComment = await issue.AddCommentAsync(comment);

			var saved = await issue.SaveChangesAsync();
			// The Jira comment id is stored locally only when saving returned a result.
			if (saved is not null)
			{
				await context.IssueCommentRepository.EditJiraCommentId(pelbefenComment.Id, createdComment.Id);
			}
		}
		catch (Exception e)
		{
			return e.ToString();
		}
		return "Ok";
	}
}
