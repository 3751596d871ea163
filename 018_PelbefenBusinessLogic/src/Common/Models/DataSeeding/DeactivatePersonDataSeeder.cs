/*
 * Adds one event definition for deactivating a user, named in the context's language. It gets a
 * fresh Guid and an empty description, and is committed straight away.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DeactivatePersonDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only English, Polish and German have a name. Any other language gives an empty name.
        var name = context.UserLanguage == LanguageCode.EN_US
            ? "Deactivating a user"
            : context.UserLanguage == LanguageCode.PL_PL
                ? "Dezaktywacja użytkownika"
                : context.UserLanguage == LanguageCode.DE_DE
                    ? "Deaktivierung eines Benutzers"
                    : "";

        // 65 is passed as the event code and 2 as the module number.
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(65, 2, name, context));
        await context.CommitAsync();
    }

    private static EventDefinition CreateEventDefinition(int eventCode, int module, string name, DAOContext context) => new()
    {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        Module = module,
        Code = eventCode,
        Name = name,
        Description = ""
    };
}
