/*
 * Returns the Redmine time entry activities fetched by a RedmineApiClient created for the calling
 * user's Redmine id, passed through without filtering or mapping. The client is disposed when
 * Handle exits. Any exception from creating it or from the Redmine call becomes an
 * InternalServerError result with the exception text.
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
/// Provides query resolution logic for retrieving Redmine time entry activity configurations.
/// </summary>
public class GetRedmineTimeEntryActivityListQueryHandler : IRequestHandler<GetRedmineTimeEntryActivityListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly IHttpClientFactory clientFactory;
    private readonly ICallingUserService userService;

    public GetRedmineTimeEntryActivityListQueryHandler(DAOContext context, IHttpClientFactory clientFactory, ICallingUserService userService)
    {
        this.context = context;
        this.clientFactory = clientFactory;
        this.userService = userService;
    }

    /// <summary>
    /// Orchestrates the retrieval of time entry activity definitions from the Redmine API.
    /// </summary>
    public async Task<ICommandResult> Handle(GetRedmineTimeEntryActivityListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            // The client is created from the context and the calling user's RedmineUserId. The
            // using declaration disposes it on every exit from the try, including when an
            // exception is thrown.
            using var apiClient = await RedmineApiClient.CreateDefaultAsync(this.context, this.userService.RedmineUserId);
            var items = await apiClient.GetTimeEntryActivitiesAsync();
            // Activities are returned unchanged, in the order the client supplied them, with an OK
            // status.
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
