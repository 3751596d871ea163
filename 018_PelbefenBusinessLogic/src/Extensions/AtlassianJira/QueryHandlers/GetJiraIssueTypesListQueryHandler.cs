/*
 * Lists the issue types of one Jira project as SelectListItems. It builds its own Jira REST client
 * from the base URL, username and password stored in the configuration table. It loads all
 * projects, picks the one whose Key equals request.ProjectId and asks that project for its issue
 * types. When search text is given, it keeps only types whose name contains that text, ignoring
 * case. Errors inside the try, including a key that matches no project, come back as an
 * InternalServerError result with the exception text.
 */
using Atlassian.Jira;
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
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Microsoft.AspNetCore.Mvc.Rendering;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles queries to retrieve Jira issue types for a specific project, with optional search filtering.
/// </summary>
internal class GetJiraIssueTypesListQueryHandler : IRequestHandler<GetJiraIssueTypesListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;

    public GetJiraIssueTypesListQueryHandler(DAOContext context, ICallingUserService userService)
    {
        this.context = context;
        this.userService = userService;
    }

    /// <summary>
    /// Retrieves issue types from Jira using the stored API credentials.
    /// Looks up the project by its key and optionally filters by search text, returning them as select list items.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraIssueTypesListQuery request, CancellationToken cancellationToken)
    {
        // Each setting is the first value stored under its key, and a missing key yields null.
        // These three reads sit outside the try, so a failure here propagates.
        string? baseUrl = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl))?.Data?.FirstOrDefault()?.Value;
        string? username = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername))?.Data?.FirstOrDefault()?.Value;
        string? password = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword))?.Data?.FirstOrDefault()?.Value;

        try
        {
            var client = Jira.CreateRestClient(baseUrl!, username, password);
            var projects = await client.Projects.GetProjectsAsync();
            // request.ProjectId is compared with the project Key, not its Id, using exact
            // case-sensitive string equality.
            var project = projects.FirstOrDefault(x => x.Key == request.ProjectId);
            var issueTypes = await project!.GetIssueTypesAsync();

            if (!string.IsNullOrEmpty(request.Search))
            {
                // The filter stays lazy until ToList below. For example, the search "bug" keeps
                // "Bug" and "Sub-bug" but drops "Task".
                issueTypes = issueTypes.Where(x => x.Name.Contains(request.Search, StringComparison.OrdinalIgnoreCase));
            }

            var items = issueTypes.ToList().ConvertAll(x => new SelectListItem(x.Name, x.Id));
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
