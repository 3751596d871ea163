using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles requests to retrieve Jira project components, supporting optional search filtering.
/// </summary>
public class GetComponentListQueryHandler : IRequestHandler<GetComponentListQuery, ICommandResult>
{
    private readonly DAOContext _context;
    private readonly ILogger _logger;

    public GetComponentListQueryHandler(DAOContext context, ILogger<GetComponentListQueryHandler> logger)
    {
        _context = context;
        _logger = logger;
    }

    /// <summary>
    /// Orchestrates the retrieval of components for a specific Jira project.
    /// Returns results wrapped in a CommandResult, with optional name filtering.
    /// </summary>
    public async Task<ICommandResult> Handle(GetComponentListQuery request, CancellationToken cancellationToken)
    {
        // There is no try/catch here, so initialization or API failures propagate to the caller
        // instead of becoming an error result.
        var jiraService = await new JiraService(_context, _logger).Initialize();

        var items = await jiraService.General.GetComponents(request.ProjectKey, cancellationToken);

        // A null or empty search returns every component of the project.
        if (!string.IsNullOrEmpty(request.Search))
        {
            // Matching is a case-insensitive substring test, so "api" matches "Public API".
            items = items.Where(x => x.Name.Contains(request.Search, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        return new CommandResult(ResultStatus.OK) { Data = items };
    }
}
