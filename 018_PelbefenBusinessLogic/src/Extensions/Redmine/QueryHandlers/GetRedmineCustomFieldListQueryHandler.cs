/*
 * Fetches Redmine custom field definitions through a RedmineApiClient created for the calling
 * user's Redmine id. It keeps only the fields whose customized_type is exactly "time_entry". The
 * client is disposed when Handle exits, and any exception from creating it or from calling Redmine
 * is returned as an InternalServerError result with the exception text.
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
/// Provides query resolution logic for retrieving Redmine custom field configurations.
/// </summary>
public class GetRedmineCustomFieldListQueryHandler : IRequestHandler<GetRedmineCustomFieldListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly IHttpClientFactory clientFactory;
    private readonly ICallingUserService userService;

    public GetRedmineCustomFieldListQueryHandler(DAOContext context, IHttpClientFactory clientFactory, ICallingUserService userService)
    {
        this.context = context;
        this.clientFactory = clientFactory;
        this.userService = userService;
    }

    /// <summary>
    /// Orchestrates the retrieval of Redmine custom field definitions.
    /// </summary>
    public async Task<ICommandResult> Handle(GetRedmineCustomFieldListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            // The client is built from the context and the calling user's RedmineUserId. The using
            // declaration disposes it on both the success path and the exception path.
            using var apiClient = await RedmineApiClient.CreateDefaultAsync(this.context, this.userService.RedmineUserId);
            var items = await apiClient.GetCustomFields();
            // The comparison is exact and case-sensitive, so fields customized for issues or
            // projects are dropped and only time entry fields remain.
            items = items.Where(x => x.customized_type == "time_entry").ToList();
            return new CommandResult { Data = items, CommandStatus = ResultStatus.OK };
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}
