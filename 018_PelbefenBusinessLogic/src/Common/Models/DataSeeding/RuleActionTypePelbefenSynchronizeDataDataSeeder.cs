/*
 * Seeds the CMDB system rule action type for ConfigurationItem objects, and commits that single
 * add before returning.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the CMDB action that synchronizes Pelbefen data (agents or network hosts).
/// </summary>
public class RuleActionTypePelbefenSynchronizeDataDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Every label keeps the same bracketed prefix in English, Polish, German and Spanish. The
        // key repeats the enum member name.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "PelbefenSynchronizeData",
            RuleActionTypeEnum.PelbefenSynchronizeData,
            MHModule.CMDB,
            BusinessObjectType.ConfigurationItem,
            "[Pelbefen] Synchronize data",
            "[Pelbefen] Synchronizuj dane",
            "[Pelbefen] Daten synchronisieren",
            "[Pelbefen] Sincronizar datos",
            9500,
            false));

        await context.CommitAsync();
    }
}
