/*
 * Seeds a single structures-module rule action type for Person objects through
 * RuleActionType.CreateSystem, and commits it within the same call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the structures action that imports users from Developer System.
/// </summary>
public class RuleActionTypeImportUsersFromDeveloperSystemDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Nothing checks whether this key already exists before AddAsync runs. The labels follow
        // the key, module and object type in English, Polish, German and Spanish order.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "ImportUsersFromDeveloperSystem",
            RuleActionTypeEnum.ImportUsersFromDeveloperSystem,
            MHModule.Structures,
            BusinessObjectType.Person,
            "Import users from Developer System",
            "Importuj użytkowników z Developer System",
            "Benutzer aus dem Entwicklersystem importieren",
            "Importar usuarios desde el sistema Developer System",
            9410,
            false));

        await context.CommitAsync();
    }
}
