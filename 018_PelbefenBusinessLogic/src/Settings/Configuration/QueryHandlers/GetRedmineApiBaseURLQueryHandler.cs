/*
 * Returns the configured Redmine API base URL, read from the injected data context, as the only
 * element of an OK result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Utilities;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetRedmineApiBaseURLQueryHandler : IRequestHandler<GetRedmineApiBaseURLQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetRedmineApiBaseURLQueryHandler(DAOContext context, DAOContextFactory factory)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetRedmineApiBaseURLQuery request, CancellationToken cancellationToken)
    {

        var dataAccessResult = await context.Configuration.GetByKey(ConfigurationKey.RedmineApiBaseURL);

        // Null-conditional access turns a missing result, missing data or no matching row into one
        // null element while the status stays OK, so callers must handle a null URL.
        return new CommandResult
        {
            Data = new[] {dataAccessResult?.Data?.FirstOrDefault()?.Value},
            CommandStatus = ResultStatus.OK
        };
    }
}
