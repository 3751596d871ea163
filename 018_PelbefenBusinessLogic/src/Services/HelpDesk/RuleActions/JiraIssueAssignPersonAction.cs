/*
 * Assigns a help desk issue's assignee to the linked Jira issue. It takes the first assignee,
 * resolves that person's Jira user id and the issue's Jira id, then calls the Jira service.
 * Missing data ends the action with an error log instead of an exception.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class JiraIssueAssignPersonAction : IssueAction, IRuleAction
{
    private readonly ICallingUserService _callingUserService;
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<JiraIssueAssignPersonAction> _logger;

    /// <summary>
    /// No initializer, so this defaults to false.
    /// </summary>
    public bool IsQueuable { get; set; }

    public JiraIssueAssignPersonAction(Guid issueId, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
    {
        _callingUserService = callingUserService;
        _serviceProvider = serviceProvider;
        _logger = serviceProvider.GetService<ILogger<JiraIssueAssignPersonAction>>();
    }

    /// <summary>
    /// Queuing runs the action right away rather than deferring it.
    /// </summary>
    public Task AddToQueueAsync()
        => DoActionAsync();

    public async Task DoActionAsync()
    {
        List<Guid> assigneePersonIds = await context.IssueRepository.GetAssigneePersonIds(issueId);
        // Only the first assignee is synced. An empty list yields Guid.Empty, which the default
        // check below catches.
        Guid assigneePersonId = assigneePersonIds.FirstOrDefault();

        if (assigneePersonId == default)
        {
            LogError($"Issue '{issueId}' has no assignee persons - canceling action");
            return;
        }

        string jiraUserId = await context.PersonDAORepository.GetJiraUserId(assigneePersonId);

        // An empty Jira user id means the person is not linked to Jira, so the call is skipped.
        if (String.IsNullOrEmpty(jiraUserId))
        {
            LogError($"Assignee person '{assigneePersonId}' is not synchronized with Jira - canceling action");
            return;
        }

        string jiraIssueId = await context.IssueRepository.GetJiraIssueId(issueId);

        // A fresh JiraService is built and initialized on every run.
        var jiraService = await new JiraService(context, _logger).Initialize();
        var res = await jiraService.Issues.AssignAsync(jiraIssueId, jiraUserId);

        // The Jira call's boolean result only picks which message gets logged, and a failure is
        // not raised to the caller.
        LogInfo(res ? $"Assigned person {assigneePersonId}" : $"Failed to assign person {assigneePersonId}");
    }

    private void LogError(string err)
        => _logger.LogError("[JiraIssueAssignPersonAction] " + err);

    private void LogInfo(string err)
        => _logger.LogInformation("[JiraIssueAssignPersonAction] " + err);
}
