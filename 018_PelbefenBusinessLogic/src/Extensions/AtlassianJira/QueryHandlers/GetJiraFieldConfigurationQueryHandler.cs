/*
 * Fetches the Jira field definitions for one project and issue type through an initialized
 * JiraService and returns them as a DataAccessResult whose page is set to 0. Nothing is caught
 * here, so a failure during initialization or in the Jira call propagates to the caller instead of
 * becoming an error result.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Atlassian.Jira;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Jira.Models.Meta;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.DataAccess.Core.Helpers;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles queries for retrieving Jira field configurations by project and issue type IDs.
/// </summary>
public class GetJiraFieldConfigurationQueryHandler : IRequestHandler<GetJiraFieldConfigurationQuery, ICommandResult>
{
    private DAOContext _context;
    private ILogger<GetJiraUserQueryHandler> _logger;

    public GetJiraFieldConfigurationQueryHandler(DAOContext context, ILogger<GetJiraUserQueryHandler> logger)
    {
        _context = context;
        _logger = logger;
    }

    /// <inheritdoc/>
    public async Task<ICommandResult> Handle(GetJiraFieldConfigurationQuery request, CancellationToken cancellationToken)
    {
        // Initialize must finish before the Issues member is used. The service is built anew for
        // each request from the injected context and logger.
        var jiraService = await new JiraService(_context, _logger).Initialize();
        var items = await jiraService.Issues.GetFields(request.ProjectKey, request.IssueTypeId, cancellationToken);

        var result = new DataAccessResult<JiraField>(items.ToList());
        // Page index 0 is set on a result that holds the complete list returned by Jira.
        result.SetPage(0);

        return new CommandResult(result);
    }
}
