/*
 * Runs an asset-liquidation rule action. DoActionAsync hands the stored asset id to a new
 * AssetManagementService, which is built on the action's DAOContext and service provider. The
 * params argument is accepted but not kept, so only the asset id affects the result.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System.Security.Cryptography;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class LiquidateAssetActionParams();

public class LiquidateAssetAction : AssetAction, IRuleAction
{
    private readonly IServiceProvider serviceProvider;

    public bool IsQueuable { get; set; } = false;

    public LiquidateAssetAction(Guid assetId,
                        LiquidateAssetActionParams _params,
                        DAOContext context, IServiceProvider serviceProvider)
        : base(assetId, context)
    {
        this.serviceProvider = serviceProvider;
    }

    public Task AddToQueueAsync()
    {
        throw new NotImplementedException();
    }

    public async Task DoActionAsync()
    {
        // The service is created on every call from the same context and provider, so the
        // liquidation shares the action's DAOContext and its unit of work.
        var assetService = new AssetManagementService(context, serviceProvider);

        await assetService.LiquidateAsset(assetId);

    }
}
