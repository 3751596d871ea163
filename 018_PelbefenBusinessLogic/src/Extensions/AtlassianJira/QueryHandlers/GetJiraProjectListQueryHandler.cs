/*
 * Lists all Jira projects as SelectListItems, with the project name as text and the project id as
 * value. It uses a REST client built from the base URL, username and password held in the
 * configuration table. The three settings are read before the try, so a failure there propagates.
 * Errors from creating the client or fetching projects become an InternalServerError result with
 * the exception text.
 */
using Atlassian.Jira;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.BusinessLogic.Services.Jira;

namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles the retrieval of all Jira projects from the Jira REST API, returned as select list items.
/// </summary>
internal class GetJiraProjectListQueryHandler : IRequestHandler<GetJiraProjectListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;

    public GetJiraProjectListQueryHandler(DAOContext context, ICallingUserService userService)
    {
        this.context = context;
        this.userService = userService;
    }

    /// <summary>
    /// Retrieves all Jira projects using the Jira REST client and projects them as <see cref="SelectListItem"/> objects.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraProjectListQuery request, CancellationToken cancellationToken)
    {
        // Each read takes the first value stored under its key. An absent key or empty data yields
        // null, which is passed on as is to CreateRestClient.
        string? baseUrl = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiBaseUrl))?.Data?.FirstOrDefault()?.Value;
        string? username = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiUsername))?.Data?.FirstOrDefault()?.Value;
        string? password = (await this.context.Configuration.GetByKey(ConfigurationKey.JiraApiPassword))?.Data?.FirstOrDefault()?.Value;

        try
        {
            var client = Jira.CreateRestClient(baseUrl!, username, password);
            // No search filter applies here. Every project Jira returns becomes one entry, in the
            // order returned.
            var items = (await client.Projects.GetProjectsAsync()).ToList().ConvertAll(x => new SelectListItem(x.Name, x.Id));
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
