using Atlassian.Jira;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles queries for retrieving a specific Jira issue by ID from the Jira API.
/// </summary>
public class GetJiraIssueQueryHandler : IRequestHandler<GetJiraIssueQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ILogger<GetJiraIssueQueryHandler> logger;

    public GetJiraIssueQueryHandler(DAOContext context, ILogger<GetJiraIssueQueryHandler> logger)
    {
        this.context = context;
        this.logger = logger;
    }

    /// <summary>
    /// Retrieves a Jira issue by its ID, mapping the result to <see cref="JiraIssueDto"/>.
    /// Returns an empty result if the issue is not found.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraIssueQuery request, CancellationToken cancellationToken)
    {
        // No try/catch here, so initialization or lookup failures propagate to the caller.
        var jiraService = await new JiraService(this.context, this.logger).Initialize();
        Issue? item = await jiraService.Issues.GetAsync(request.JiraIssueId);

        // A missing issue is not an error: a success result wrapping a null DTO is returned, so
        // callers must test the data for null.
        if (item is null)
        {
            return new CommandResult(new DataAccessResult<JiraIssueDto>((JiraIssueDto)null!));
        }

        // Only the identifier, key and project are copied; all other issue fields are left out.
        var result = new DataAccessResult<JiraIssueDto>(new JiraIssueDto()
        {
            Id = item.JiraIdentifier,
            Key = item.Key.Value,
            ProjectId = item.Project
        });

        return new CommandResult(result);
    }
}
