/*
 * Rule action that creates a Jira issue from a help-desk issue and ties the two together. It can
 * be queued, in which case the request is stored as JSON, or run directly through
 * DoActionWithResultAsync, which reports every outcome as a string. TransferAsync loads the issue
 * and builds creation parameters, including a link back to the console. It then creates the Jira
 * issue, saves its identifier, key and project locally, and fires UpdateIssue rules. If creation
 * did not assign anyone, it also assigns the issue in Jira and locally, and finally records who
 * requested the transfer.
 */
using JiraIssue = Atlassian.Jira.Issue;
using Flurl;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
	public class JiraTransferIssueAction : IssueAction, IRuleAction<string>
	{
		public bool IsQueuable { get; set; } = true;
		private readonly ILogger<JiraTransferIssueAction> _logger;
		private readonly JiraTransferIssueCommand _request;
		private readonly IServiceProvider _serviceProvider;
		private readonly ICallingUserService _callingUserService;

		public JiraTransferIssueAction(Guid issueId, JiraTransferIssueCommand request, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId, DAOContext context, IServiceProvider serviceProvider, ICallingUserService callingUserService)
			: base(issueId, ruleActionId, ruleId, workflowNodeId, context)
		{
			_logger = serviceProvider.GetService<ILogger<JiraTransferIssueAction>>();
			_request = request;
			_serviceProvider = serviceProvider;
			_callingUserService = callingUserService;
		}

		public Task AddToQueueAsync()
			=> AddToQueueAsync(JsonConvert.SerializeObject(_request), (int)RuleActionTypeEnum.JiraTransferIssue, (int)MHModule.HelpDesk, false);

		/// <summary>
		/// Exceptions are caught and their text is returned as the result instead of being thrown,
		/// so callers must check for "OK" to detect success.
		/// </summary>
		public async Task<string> DoActionWithResultAsync()
		{
			try
			{
				return await TransferAsync();
			}
			catch (Exception ex)
			{
				return ex.ToString();
			}
		}

		public async Task<string> TransferAsync()
		{
			_logger?.LogDebug("[JiraTransferIssueAction] Transferring started");

			var issueDar = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
			var issue = issueDar.Data.FirstOrDefault();

			// A non-empty JiraIssueId marks a finished transfer; returning early avoids creating a
			// second Jira issue.
			if (!string.IsNullOrEmpty(issue.JiraIssueId))
			{
				_logger.LogError("[JiraTransferIssueAction] Issue is already transferred");
				return "Skipped - Issue is already transferred";
			}

			#region Create Jira Issue
			// The fallback address is used only when no BaseURL is configured; the value becomes
			// the root of the remote link pointing to /Issues/Details with the issue id as query.
			string pelbefenConsoleUrl = await context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "https://127.0.0.1:44391");

			var service = await new JiraService(context, _logger).Initialize();
			var jiraActionParams = new AddJiraIssueActionParams
			{
				ProjectId = _request.ProjectId,
				IssueTypeId = _request.IssueTypeId,
				IssuePriorityId = _request.JiraIssuePriorityId,
				Summary = $"{issue.Subject} ({issue.Number})",
				Description = issue.Description,
				RemoteLink = new Uri(pelbefenConsoleUrl).Append("/Issues/Details").AppendQueryParam($"id={issue.Id}"),
				RemoteLinkTitle = $"PELBEFEN {issue.Number}",
				ReporterId = _request.CallingUserId is null ? null : await context.PersonDAORepository.GetJiraUserId((Guid)_request.CallingUserId),
				AssgineeId = _request.JiraUserId,
				JiraTempoUserId = _request.JiraTempoUserId,
				ComponentIds = _request.ComponentIds
			};
			// On a non-null exception its text is returned and nothing is written to the database.
			var (jiraIssue, assigned, exception) = await service.Issues.CreateAsync(issueId, jiraActionParams);

			if (exception != null)
				return exception.ToString();
			#endregion Create Jira Issue

			#region Save to DB

			// Each edit commits separately, so a failure after the first leaves the Jira id saved
			// without the key.
			await context.IssueRepository.EditIssueJiraIssueIdWithCommit(issue.Id, jiraIssue.JiraIdentifier.ToString());
			await context.IssueRepository.EditIssueExternalKeyWithCommit(issue.Id, jiraIssue.Key.ToString());

			var jiraProjectId = await context.JiraProjectRepository.GetIdByKey(_request.ProjectId);
			// Guid.Empty means no local record matches the project key, so the issue's project is
			// left unchanged.
			if (jiraProjectId != Guid.Empty)
				await context.IssueRepository.EditJiraProject(issue.Id, jiraProjectId);
			#endregion Save to DB

			#region Invoke rules
			// The rules receive the issue snapshot loaded before the Jira edits above.
			var rulesInvoker = new RulesInvoker(EventType.UpdateIssue, issue, context, _serviceProvider);
			await rulesInvoker.Invoke();
			#endregion Invoke rules

			if (!assigned)
			{
				Guid? assigneeContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.JiraAssignee);
				Guid? personId = await context.PersonDAORepository.GetPersonIdByJiraUserId(_request.JiraUserId);
				// Both a matching local person and a Jira user id are needed; the local assignment
				// runs only after Jira accepts the assignment.
				if (personId != null && !string.IsNullOrEmpty(_request.JiraUserId))
				{
					bool assignedInJira = await service.Issues.AssignAsync(jiraIssue.JiraIdentifier, _request.JiraUserId);
					if (assignedInJira)
					{
						var action = new AssignPersonListToIssueAction(issueId, new()
						{
							PersonIds = new() { (Guid)personId },
							RelationContextId = assigneeContextId,
							AddAnotherAssigneePerson = false
						}, context, _callingUserService, _serviceProvider);

						await action.DoActionAsync();
					};
				}
			}

			// The transferring user is recorded only when the request names one.
			if (_request.CallingUserId is not null)
				await context.IssueRepository.EditJiraTransferredBy(issueId, (Guid)_request.CallingUserId);

			return "OK";
		}
	}
}
