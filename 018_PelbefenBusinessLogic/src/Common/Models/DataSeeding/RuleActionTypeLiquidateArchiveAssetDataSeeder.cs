/*
 * Seeds two asset management rule action types for Asset objects, LiquidateAsset first and then
 * ArchiveAsset. Both are saved by one commit, so neither is written unless that commit after both
 * adds succeeds.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the asset management actions that liquidate and archive an asset.
/// </summary>
public class RuleActionTypeLiquidateArchiveAssetDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The labels come in English, Polish, German and Spanish order, after the key, enum
        // member, module and object type.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "LiquidateAsset",
            RuleActionTypeEnum.LiquidateAsset,
            MHModule.AssetManagement,
            BusinessObjectType.Asset,
            "Liquidate asset",
            "Zlikwiduj zasób",
            "Vermögenswert liquidieren",
            "Liquidar activo",
            6100,
            false));
        // Built like the first entry, differing only in key, enum member, labels and number.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "ArchiveAsset",
            RuleActionTypeEnum.ArchiveAsset,
            MHModule.AssetManagement,
            BusinessObjectType.Asset,
            "Archive asset",
            "Archiwizuj zasób",
            "Archiv-Asset",
            "Archivar activo",
            6101,
            false));

        await context.CommitAsync();
    }
}
