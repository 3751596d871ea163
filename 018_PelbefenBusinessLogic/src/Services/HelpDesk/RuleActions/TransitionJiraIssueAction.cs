/*
 * Moves the linked Jira issue to the Jira status that matches a locally stored status record, as a
 * queueable rule action. The Jira URL and credentials come from configuration keys, and the local
 * issue supplies the Jira issue key. The local status row supplies the Jira status id, whose name
 * is then compared, ignoring case, with the target names of the transitions Jira offers for that
 * issue. The first matching transition is executed. Failures are returned as exception text
 * instead of being thrown.
 */
using Atlassian.Jira;
using DocumentFormat.OpenXml.Office2016.Drawing.Charts;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class TransitionJiraIssueActionParams
    {
        /// <summary>
        /// Id of a local Jira status row, not a Jira id; it is mapped to that row's JiraId when the
        /// action runs.
        /// </summary>
        public Guid StatusId { get; set; }
    }

    public class TransitionJiraIssueAction : IssueAction, IRuleAction<string>
    {
        private readonly TransitionJiraIssueActionParams _params;
        public bool IsQueuable { get; set; } = true;
        public TransitionJiraIssueAction(Guid issueId, DataAccess.Core.Context.DAOContext context) : base(issueId, context)
        {
        }

        public TransitionJiraIssueAction(Guid issueId, TransitionJiraIssueActionParams _params, Guid ruleActionId, Guid? ruleId, Guid? workflowNodeId, DataAccess.Core.Context.DAOContext context)
            : base(issueId, ruleActionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
        }

        public Task AddToQueueAsync()
        {
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        public async Task<string> DoActionWithResultAsync()
        {
            try
            {
                // Each setting takes the first value stored under its key, or null when the key
                // has no value.
                var baseUrl = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl))!.Data?.FirstOrDefault()?.Value;
                var username = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername))!.Data?.FirstOrDefault()?.Value;
                var password = (await context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword))!.Data?.FirstOrDefault()?.Value;
                var issue = (await context.IssueRepository.GetAsync(issueId)).Data[0];
                Atlassian.Jira.Jira jira = Atlassian.Jira.Jira.CreateRestClient(baseUrl, username, password);
                var jiraIssue = await jira.Issues.GetIssueAsync(issue.JiraIssueId);

                // Loads all local status rows and picks the one whose Id equals StatusId to obtain
                // its Jira id.
                var statusId = (await context.JiraIssueStatusRepository.GetAllAsync()).Data!.FirstOrDefault(x => x.Id == _params.StatusId).JiraId;
                var status = await jira.Statuses.GetStatusAsync(statusId);
                string selectedName = status.Name;
                // The match uses status names rather than ids, so a status named "Done" matches a
                // transition whose target is named "done".
                var transition = (await jiraIssue.GetAvailableActionsAsync())        // fetch possible transitions
                    .FirstOrDefault(t => string.Equals(t.To.Name, selectedName, StringComparison.OrdinalIgnoreCase));
                await jiraIssue.WorkflowTransitionAsync(transition.Name);
            }
            catch (Exception ex)
            {
                // Any failure in the chain, including missing configuration or an unknown status,
                // comes back as the full exception text, so callers must test the result for "Ok"
                // rather than catch.
                return ex.ToString();
            }
            return "Ok";
        }
    }
}
