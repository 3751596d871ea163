/*
 * Adds one system rule action type to the asset management module for Asset objects, built by
 * RuleActionType.CreateSystem under the context's DralaDexId. The row is committed at once, and
 * nothing looks for an existing entry before the add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the asset management action that synchronizes asset data from Oracle.
/// </summary>
public class ALNEBEXOracleAssetSynchronizationRuleActionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // After the DralaDexId comes a string key that repeats the enum member name. Then come the
        // module, the business object type, and labels in English, Polish, German and Spanish. The
        // number and flag that follow are passed as they stand.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "ALNEBEXOracleAssetDataSynchronization",
            RuleActionTypeEnum.ALNEBEXOracleAssetDataSynchronization,
            MHModule.AssetManagement,
            BusinessObjectType.Asset,
            "Synchronize asset data from Oracle",
            "Synchronizacja danych zasobów z bazy Oracle",
            "Asset-Daten aus Oracle synchronisieren",
            "Sincronizar datos de activos desde Oracle",
            9430,
            false));

        await context.CommitAsync();
    }
}
