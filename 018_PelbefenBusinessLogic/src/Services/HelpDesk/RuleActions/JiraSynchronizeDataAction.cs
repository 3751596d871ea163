/*
 * Rule action run against one help desk issue. It parses the selected data kinds, fetches the Jira
 * lookups through one JiraService and commits them, then updates the issue from its linked Jira
 * issue and commits again. Because of the two commits, the lookup rows stay saved even when the
 * issue is not linked or its Jira issue cannot be found. Status and priority are applied to the
 * issue only when the Jira id maps to a stored row, which is why the lookup import runs first.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

/// <summary>
/// Brings the data kinds selected in the params (EJiraSynchronizeDataType names) from Jira: first
/// the projects, statuses and priorities whose Jira id is not stored yet into their tables, then from
/// the Jira issue linked to the ticket into the ticket: its status, its priority and the comments not
/// yet imported.
/// </summary>
public class JiraSynchronizeDataAction : IssueAction, IRuleAction
{
    private readonly JiraSynchronizeDataParams _params;
    private readonly ICallingUserService _callingUserService;
    private readonly IServiceProvider _serviceProvider;
    private readonly ILogger<JiraSynchronizeDataAction> _logger;
    private readonly Guid? _ruleActionId;
    private readonly Guid? _ruleId;

    public bool IsQueuable { get; set; }

    public JiraSynchronizeDataAction(Guid issueId, JiraSynchronizeDataParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid? ruleActionId, Guid? ruleId) : base(issueId, context)
    {
        // A null params object is replaced by an empty one, so _params is never null below.
        this._params = _params ?? new JiraSynchronizeDataParams();
        _callingUserService = callingUserService;
        _serviceProvider = serviceProvider;
        _ruleActionId = ruleActionId;
        _ruleId = ruleId;
        // GetService returns null when no logger is registered, which is why the log helpers use
        // ?. to call it.
        _logger = serviceProvider.GetService<ILogger<JiraSynchronizeDataAction>>();
    }

    /// <summary>
    /// Queueing runs the action at once instead of deferring it.
    /// </summary>
    public Task AddToQueueAsync()
        => DoActionAsync();

    public async Task DoActionAsync()
    {
        // Names are parsed without regard to case; unknown names are dropped and repeats merge.
        // For example ["statuses", "Foo", "Comments", "comments"] gives {Statuses, Comments}.
        var selectedTypes = _params.SelectedTypes
            .Select(x => Enum.TryParse<EJiraSynchronizeDataType>(x, true, out var type) ? type : (EJiraSynchronizeDataType?)null)
            .Where(x => x.HasValue)
            .Select(x => x!.Value)
            .ToHashSet();

        if (selectedTypes.Count == 0)
        {
            LogInfo($"No data kinds selected for issue '{issueId}' - nothing to synchronize");
            return;
        }

        // The service is set up once and reused for both the lookup import and the reads of the
        // linked issue.
        var jiraService = await new JiraService(context, _logger).Initialize();
        // Adds each Jira project whose id is not stored yet; projects that are already stored are
        // not updated.
        if (selectedTypes.Contains(EJiraSynchronizeDataType.Projects))
            foreach (var project in await jiraService.Jira.Projects.GetProjectsAsync())
                if (!await context.JiraProjectRepository.ExistsByJiraId(project.Id))
                    await context.JiraProjectRepository.AddAsync(new JiraProject { Id = Guid.NewGuid(), JiraId = project.Id, Key = project.Key, Name = project.Name });
        if (selectedTypes.Contains(EJiraSynchronizeDataType.Statuses))
            foreach (var status in await jiraService.Issues.GetStatuses() ?? [])
                if (!await context.JiraIssueStatusRepository.ExistsByJiraId(status.Id))
                {
                    // ProjectId comes from the status scope and is null for a status that has no
                    // project scope.
                    var row = new JiraIssueStatus { Id = Guid.NewGuid(), JiraId = status.Id, ProjectId = status.Scope?.Project?.Id };
                    // The name is stored as a system translation keyed by the new row's id, so the
                    // id is set before the name is built.
                    row.Name = Translation.CreateSystem($"JiraIssueStatus_{row.Id}_Name", status.Name);
                    row.CreateFullPathName(status.Name, status.Name, status.Name);
                    await context.JiraIssueStatusRepository.AddAsync(row);
                }
        if (selectedTypes.Contains(EJiraSynchronizeDataType.Priorities))
            foreach (var priority in await jiraService.Issues.GetPriorities() ?? [])
                if (!await context.JiraIssuePriorityRepository.ExistsByJiraId(priority.Id))
                {
                    var id = Guid.NewGuid();
                    // The id is drawn first so that the translation key can include it.
                    await context.JiraIssuePriorityRepository.AddAsync(new JiraIssuePriority { Id = id, JiraId = priority.Id, Color = priority.StatusColor, Name = Translation.CreateSystem($"JiraIssuePriority_{id}_Name", priority.Name) });
                }
        // Saves the lookup rows before the issue step; the early returns below leave them saved.
        await context.CommitAsync();

        // With no stored Jira issue id there is nothing to pull, so the action logs an error and
        // stops.
        string jiraIssueId = await context.IssueRepository.GetJiraIssueId(issueId);
        if (string.IsNullOrEmpty(jiraIssueId))
        {
            LogError($"Issue '{issueId}' is not linked with a Jira issue - canceling action");
            return;
        }

        var jiraIssue = await jiraService.Issues.GetAsync(jiraIssueId);
        if (jiraIssue == null)
        {
            LogError($"Jira issue '{jiraIssueId}' of issue '{issueId}' was not found - canceling action");
            return;
        }

        if (selectedTypes.Contains(EJiraSynchronizeDataType.Statuses) && jiraIssue.Status != null)
        {
            // When Statuses is selected, the import above has already stored any missing status,
            // so this check normally succeeds; otherwise the issue keeps its current status.
            if (await context.JiraIssueStatusRepository.ExistsByJiraId(jiraIssue.Status.Id))
            {
                var statusId = await context.JiraIssueStatusRepository.GetIdByJiraId(jiraIssue.Status.Id);
                await context.IssueRepository.EditIssueJiraStatusId(issueId, statusId);
            }
            else
            {
                LogInfo($"Jira status '{jiraIssue.Status.Name}' is not synchronized - status of issue '{issueId}' left unchanged");
            }
        }

        if (selectedTypes.Contains(EJiraSynchronizeDataType.Priorities) && jiraIssue.Priority != null)
        {
            // Works the same way as the status step: only a priority that is already stored is
            // applied.
            if (await context.JiraIssuePriorityRepository.ExistsByJiraId(jiraIssue.Priority.Id))
            {
                var priorityId = await context.JiraIssuePriorityRepository.GetIdByJiraId(jiraIssue.Priority.Id);
                await context.IssueRepository.EditIssueJiraPriorityId(issueId, priorityId);
            }
            else
            {
                LogInfo($"Jira priority '{jiraIssue.Priority.Name}' is not synchronized - priority of issue '{issueId}' left unchanged");
            }
        }

        if (selectedTypes.Contains(EJiraSynchronizeDataType.Comments) || selectedTypes.Contains(EJiraSynchronizeDataType.InternalComments))
        {
            // Comments from Jira become internal entries only when only internal comments are selected.
            bool asInternal = !selectedTypes.Contains(EJiraSynchronizeDataType.Comments);
            var jiraComments = await jiraService.Issues.GetCommentsAsync(jiraIssueId);
            foreach (var jiraComment in jiraComments)
            {
                // Skips comments with no Jira id and comments whose Jira id is already stored, so
                // a rerun does not import a stored comment again.
                if (string.IsNullOrEmpty(jiraComment.Id) || await context.IssueCommentRepository.ExistsJiraComment(jiraComment.Id))
                    continue;

                // A missing Jira creation date falls back to local now, and the Jira author is
                // stored as given in AuthorEmail.
                await context.IssueCommentRepository.AddAsync(new IssueComment
                {
                    Id = Guid.NewGuid(),
                    IssueId = issueId,
                    Content = jiraComment.Body ?? string.Empty,
                    CreatedDate = jiraComment.CreatedDate ?? DateTime.Now,
                    AuthorEmail = jiraComment.Author,
                    JiraCommentId = jiraComment.Id,
                    IsInternalEntry = asInternal,
                    UserIdentityId = _callingUserService?.IdentityId
                });
            }
        }

        // Saves the issue's status, priority and comment changes together in one commit.
        await context.CommitAsync();
        LogInfo($"Synchronized {string.Join(", ", selectedTypes)} of issue '{issueId}' from Jira issue '{jiraIssueId}'");
    }

    private void LogError(string err)
        => _logger?.LogError("[JiraSynchronizeDataAction] " + err);

    private void LogInfo(string err)
        => _logger?.LogInformation("[JiraSynchronizeDataAction] " + err);
}
