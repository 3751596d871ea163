/*
 * Answers the menu-title query by opening a data context for the request's tenant, reading the
 * configuration entry stored under the main-menu-title key, and returning its value as the only
 * element of an OK result.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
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

public class GetMenuTitleQueryHandler : IRequestHandler<GetMenuTitleQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;

    public GetMenuTitleQueryHandler(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<ICommandResult> Handle(GetMenuTitleQuery request, CancellationToken cancellationToken)
    {
        using var context = contextFactory.CreateContextForHorizon(request.TenantId);

        var dataAccessResult = await context.Configuration.GetByKey(ConfigurationKey.MainMenuTitle);

        // A missing lookup result, missing data or no matching row each gives a one-element array
        // holding null, and the status is still OK.
        return new CommandResult
        {
            Data = new[] {dataAccessResult?.Data?.FirstOrDefault()?.Value},
            CommandStatus = ResultStatus.OK
        };
    }
}
