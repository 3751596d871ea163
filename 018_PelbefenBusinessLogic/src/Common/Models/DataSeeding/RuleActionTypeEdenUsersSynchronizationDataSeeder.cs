/*
 * Registers the structures module's user synchronization rule action type for Person objects under
 * the context's DralaDexId. The single add is committed within this call, and no lookup for an
 * existing entry comes before it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the structures action that synchronizes users with Eden.
/// </summary>
public class RuleActionTypeEdenUsersSynchronizationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The second argument repeats the enum member name as a string key. The four language
        // labels follow it.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "EdenUsersSynchronization",
            RuleActionTypeEnum.EdenUsersSynchronization,
            MHModule.Structures,
            BusinessObjectType.Person,
            "[Eden] Synchronize users",
            "[Eden] Synchronizuj użytkowników",
            "[Eden] Benutzer synchronisieren",
            "[Eden] Sincronizar usuarios",
            9420,
            false));

        await context.CommitAsync();
    }
}
