/*
 * Returns the Tempo accounts for a Jira project as select-list items, optionally filtered by a
 * search term. A JiraService is built and initialized for each request. The project key from the
 * query is resolved to a project id through the repository, and that id is used to fetch the
 * accounts. Any exception along the way is caught and returned as an InternalServerError result
 * carrying the exception text, instead of being thrown to the caller.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;

namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

public class GetJiraTempoAccountsListQueryHandler : IRequestHandler<GetJiraTempoAccountsListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly ILogger<GetJiraTempoAccountsListQueryHandler> logger;

    public GetJiraTempoAccountsListQueryHandler(DAOContext context, ILogger<GetJiraTempoAccountsListQueryHandler> logger)
    {
        this.context = context;
        this.logger = logger;
    }

    public async Task<ICommandResult> Handle(GetJiraTempoAccountsListQuery request,
        CancellationToken cancellationToken)
    {
        try
        {
            var service = await new JiraService(context, logger).Initialize();

            var projectId = await context.JiraProjectRepository.GetProjectIdByKey(request.ProjectKey);

            var accounts = await service.Tempo.GetAccountsAsync(projectId);
            // Filtering runs in memory after the fetch and matches case-insensitively on the full
            // name; a null or empty search keeps every account.
            if (!string.IsNullOrEmpty(request.Search))
                accounts = accounts.Where(x => x.FullName.Contains(request.Search, StringComparison.OrdinalIgnoreCase))
                    .ToList();

            // Each item shows the account's full name and uses its id, converted to a string, as
            // the value.
            var selectItems =
                accounts.ConvertAll(x => new SelectListItem(x.FullName, x.Id.ToString()));

            return new CommandResult
            {
                Data = selectItems,
                CommandStatus = ResultStatus.OK
            };
        }
        catch (Exception ex)
        {
            return new CommandResult(ResultStatus.InternalServerError, ex.ToString());
        }
    }
}
