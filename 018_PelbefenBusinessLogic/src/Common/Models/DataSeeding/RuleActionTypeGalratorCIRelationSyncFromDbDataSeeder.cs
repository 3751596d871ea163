/*
 * Adds one CMDB system rule action type for CIRelation business objects and commits it
 * immediately, so it is saved apart from any other seeder.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the CMDB action that synchronizes CI relations from a database.
/// </summary>
public class RuleActionTypeGalratorCIRelationSyncFromDbDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // CreateSystem receives the DralaDexId, a key equal to the enum member name, the module
        // and the business object type. Next come the English, Polish, German and Spanish labels,
        // then a number and a flag passed as they stand.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "GalratorCIRelationSyncFromDb",
            RuleActionTypeEnum.GalratorCIRelationSyncFromDb,
            MHModule.CMDB,
            BusinessObjectType.CIRelation,
            "Synchronize CI relations from database",
            "Synchronizuj relacje CI z bazy danych",
            "CI-Beziehungen aus der Datenbank synchronisieren",
            "Sincronizar relaciones de CI desde la base de datos",
            9510,
            false));

        await context.CommitAsync();
    }
}
