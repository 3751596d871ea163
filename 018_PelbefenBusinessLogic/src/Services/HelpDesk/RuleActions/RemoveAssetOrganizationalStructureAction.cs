/*
 * Clears an asset's organizational structure and records the change in asset history. The asset is
 * loaded by assetId, and a missing asset returns without writing anything. Otherwise
 * OrganizationalStructureId is nulled and the asset is marked edited. History items are built from
 * asset.Changes against all attribute definitions and staged, and a single commit saves them.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveAssetOrganizationalStructureAction : AssetAction, IRuleAction
{
    private readonly ICallingUserService callingUserService;
    private readonly AssetHistoryService historyService;

    public bool IsQueuable { get; set; }
    public RemoveAssetOrganizationalStructureAction(
        Guid assetId,
        DAOContext context,
        ICallingUserService userService,
        IServiceProvider serviceProvider)
        : base(assetId, context)
    {
        this.callingUserService = userService;
        this.historyService = (AssetHistoryService)serviceProvider.GetService(typeof(AssetHistoryService));
    }
    public Task AddToQueueAsync()
    {
        throw new NotImplementedException();
    }
    public async Task DoActionAsync()
    {
        var assetQuery = await context.AssetRepository.GetAsync(assetId);
        // An unknown assetId is a silent no-op, not an error.
        var asset = assetQuery.Data.FirstOrDefault();

        if (asset == null)
        {
            return;
        }

        asset.OrganizationalStructureId = null;

        await context.AssetRepository.EditAsync(asset);

        List<AttributeDefinition> attibutes = (await context.AttributeDefinitionDAORepository.GetAllAsync()).Data;
        // History is derived after EditAsync from asset.Changes, checked against the full
        // attribute definition list.
        var historyItems = await historyService.GetAssetHistory(asset, asset.Changes, attibutes);

        if (historyItems.Any())
        {
            foreach (var historyItem in historyItems)
            {
                await context.AssetHistoryRepository.AddAsync(historyItem);
            }
        }

        // This is the only commit, issued after the edit and every history row are staged.
        await context.CommitAsync();
    }
}
