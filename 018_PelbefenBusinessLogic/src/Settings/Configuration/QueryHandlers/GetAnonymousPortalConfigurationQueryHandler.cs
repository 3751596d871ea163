/*
 * Returns the anonymous portal configuration for one tenant. If the request carries no DralaDexId,
 * the handler lists the tenants from the system context and uses the single enabled one, answering
 * Conflict when more than one is enabled. It then opens that tenant's context, reads all its
 * configuration entries and turns them into an AnonymousPortalConfigurationDto.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAnonymousPortalConfigurationQueryHandler : IRequestHandler<GetAnonymousPortalConfigurationQuery, ICommandResult>
{
    private readonly DAOContextFactory factory;

    public GetAnonymousPortalConfigurationQueryHandler(DAOContextFactory factory)
    {

        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetAnonymousPortalConfigurationQuery request, CancellationToken cancellationToken)
    {

        if (!request.DralaDexId.HasValue)
        {
            using (var sysCtx = factory.CreateContextForSystem())
            {
                var dralaDexList = (await sysCtx.DralaDexRepository.GetAllAsync())
                    .Data.Where(h => h.IsEnabled)
                    .ToList();

                // With several enabled tenants the choice is ambiguous, so the handler returns
                // before it opens any tenant context.
                if (dralaDexList.Count > 1)
                {
                    return new CommandResult(ResultStatus.Conflict);
                }
                // The chosen id is written back into the request, so the code below takes one path
                // whether or not the caller gave a tenant.
                request.DralaDexId = dralaDexList.FirstOrDefault()!.Id;
            }
        }


        using var context = factory.CreateContextForHorizon(request.DralaDexId!.Value);

        var config = (await context.Configuration.GetAllAsync()).Data;
        // A null entry list passes null to FromValues instead of a dictionary.
        var result = AnonymousPortalConfigurationDto.FromValues(
                         config?.ToDictionary(k => k.Key, v => v.Value));

        return new CommandResult
        {
            Data = new[] {result},
            CommandStatus = ResultStatus.OK
        };
    }
}
