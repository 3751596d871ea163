using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Atlassian.Jira;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Microsoft.AspNetCore.Mvc.Rendering;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles the retrieval of Jira issue labels by fetching the issue details from Jira and returning its labels.
/// </summary>
public class GetJiraIssueLabelsListQueryHandler : IRequestHandler<GetJiraIssueLabelsListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ILogger<GetJiraIssueLabelsListQueryHandler> logger;

    public GetJiraIssueLabelsListQueryHandler(DAOContext context, ILogger<GetJiraIssueLabelsListQueryHandler> logger)
    {
        this.context = context;
        this.logger = logger;
    }

    /// <summary>
    /// Retrieves labels from a Jira issue by looking up the issue and returning its label collection.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraIssueLabelsListQuery request, CancellationToken cancellationToken)
    {
        // No try/catch here, so any Jira failure propagates to the caller.
        var jiraService = await new JiraService(this.context, this.logger).Initialize();
        // Issue lookup is by the Jira issue identifier from the request.
        var issue = await jiraService.Issues.GetAsync(request.JiraIssueId);

        // The labels are returned exactly as stored on the issue, with no filtering or ordering.
        return new CommandResult(ResultStatus.OK)
        {
            Data = issue.Labels.Select(x => x)
        };
    }
}
