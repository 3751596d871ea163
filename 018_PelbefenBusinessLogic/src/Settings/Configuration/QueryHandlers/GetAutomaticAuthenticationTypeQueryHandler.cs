/*
 * Reads the AutomaticAuthentication setting of a tenant and returns it as an
 * AutomaticAuthenticationType value. When the request names no tenant, the id of the last tenant
 * listed by the system context is first written into the request. The tenant's own context then
 * answers the key lookup.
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

public class GetAutomaticAuthenticationTypeQueryHandler : IRequestHandler<GetAutomaticAuthenticationTypeQuery, ICommandResult>
{
    private readonly DAOContextFactory factory;

    public GetAutomaticAuthenticationTypeQueryHandler(DAOContextFactory factory)
    {
        this.factory = factory;
    }

    public async Task<ICommandResult> Handle(GetAutomaticAuthenticationTypeQuery request, CancellationToken cancellationToken)
    {
        // in case the caller did not provide a tenant, we take the last available one (most cases only one exists)
        if (request.DralaDexId is null)
            using (SystemDAOContext systemContext = factory.CreateContextForSystem())
            {
                var dralaDexList = await systemContext.DralaDexRepository.GetAllAsync();
                // Last() takes the final tenant in the order the repository returns them.
                request.DralaDexId = dralaDexList.Data.Last().Id;
            }

        var configurations =
           (await factory.CreateContextForHorizon(request.DralaDexId.Value).Configuration.GetByKey(ConfigurationKey.AutomaticAuthentication)).Data;

        // A missing entry means AutomaticAuthenticationType.None.
        if (configurations.Count == 0)
            return new CommandResult { Data = new[] {AutomaticAuthenticationType.None}, CommandStatus = ResultStatus.OK };

        // Enum.Parse accepts a member name such as "None" or numeric text. Text that matches
        // neither throws.
        return new CommandResult { Data = new[] {Enum.Parse<AutomaticAuthenticationType>(configurations[0].Value)}, CommandStatus = ResultStatus.OK };
    }
}
