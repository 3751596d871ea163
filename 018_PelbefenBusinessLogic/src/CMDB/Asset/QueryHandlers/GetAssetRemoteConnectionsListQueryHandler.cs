/*
 * Answers a remote connections query for one asset: a new RemoteConnectionService, built on the
 * shared DAOContext, returns the asset's enabled connections, and they become the Data of an OK
 * result.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetAssetRemoteConnectionsListQueryHandler : IRequestHandler<GetAssetRemoteConnectionsListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly ConfigurationService configurationService;

    public GetAssetRemoteConnectionsListQueryHandler(DAOContext context, ConfigurationService configurationService)
    {
        this.context = context;

        this.configurationService = configurationService;
    }

    public async Task<ICommandResult> Handle(GetAssetRemoteConnectionsListQuery request, CancellationToken cancellationToken)
    {
        // The status is OK whatever the service returns, including an empty list.
        var data = await new RemoteConnectionService(context).GetAssetEnabledConnections(request.AssetId);

        return new CommandResult(ResultStatus.OK)
        {
            Data = data
        };
    }
}
