/*
 * Returns the Redmine project list fetched by a RedmineApiClient created for the calling user's
 * Redmine id, with no filtering or mapping. The client is disposed when Handle exits. Any
 * exception from creating the client or from the call becomes an InternalServerError result that
 * carries the exception text.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.Extensions.Redmine.Queries;
using System.Net.Http;


namespace Pelbefen.BusinessLogic.Extensions.Redmine.QueryHandlers;

/// <summary>
/// Provides query resolution logic for retrieving Redmine project lists.
/// </summary>
public class GetRedmineProjectListQueryHandler : IRequestHandler<GetRedmineProjectListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly IHttpClientFactory clientFactory;
    private readonly ICallingUserService userService;

    public GetRedmineProjectListQueryHandler(DAOContext context, IHttpClientFactory clientFactory, ICallingUserService userService)
    {
        this.context = context;
        this.clientFactory = clientFactory;
        this.userService = userService;
    }

    /// <summary>
    /// Orchestrates the retrieval of all Redmine projects using the configured Redmine client.
    /// </summary>
    public async Task<ICommandResult> Handle(GetRedmineProjectListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            // The client is created from the context and the calling user's RedmineUserId. The
            // using declaration disposes it whether the call succeeds or throws.
            using var apiClient = await RedmineApiClient.CreateDefaultAsync(this.context, this.userService.RedmineUserId);
            var items = await apiClient.GetProjectsAsync();
            // Items go out exactly as GetProjectsAsync returned them, wrapped with an OK status.
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
