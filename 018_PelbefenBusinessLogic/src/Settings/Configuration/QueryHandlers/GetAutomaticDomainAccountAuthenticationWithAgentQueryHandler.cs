/*
 * Tells whether automatic domain account authentication with the agent is enabled for a tenant, as
 * a one-element bool array with status OK. Without a tenant id, the last tenant listed by the
 * system context is used, and its id is stored in the request before the lookup.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetAutomaticDomainAccountAuthenticationWithAgentQueryHandler : IRequestHandler<GetAutomaticDomainAccountAuthenticationWithAgentQuery, ICommandResult>
{
    private readonly DAOContextFactory factory;

    public GetAutomaticDomainAccountAuthenticationWithAgentQueryHandler(DAOContextFactory factory)
    {
        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetAutomaticDomainAccountAuthenticationWithAgentQuery request, CancellationToken cancellationToken)
    {
        // in case the caller did not provide a tenant, we take the last available one (most cases only one exists)
        if (request.DralaDexId is null)
            using (SystemDAOContext systemContext = factory.CreateContextForSystem())
            {
                var dralaDexList = await systemContext.DralaDexRepository.GetAllAsync();
                // The tenant is picked by its position in the repository's list, not by any flag
                // on the tenant.
                request.DralaDexId = dralaDexList.Data.Last().Id;
            }

        var configurations = (await factory.CreateContextForHorizon(request.DralaDexId.Value).Configuration.GetByKey(ConfigurationKey.AutomaticDomainAccountAuthenticationWithAgent)).Data;

        // A missing entry means false.
        if (configurations.Count == 0)
            return new CommandResult { Data = new[] {false}, CommandStatus = ResultStatus.OK };

        // Only the exact text "1" gives true; any other stored value gives false.
        return new CommandResult { Data = new[] {configurations[0].Value == "1"}, CommandStatus = ResultStatus.OK };
    }
}
