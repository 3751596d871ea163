/*
 * Adds the activate and deactivate user-login event definitions, both with module value 2, named
 * in the context's user language, and then commits them. SeedDataAsync picks the display names by
 * language and passes each event code and name to the local CreateEventDefinition, which fills in
 * the remaining fields from the same context. The two definitions differ only in their event code
 * and name.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonLoginActivateEventDefinitionDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE add rows; any other language falls through the switch
            // and adds nothing.
            switch (context.UserLanguage)
            {
                case LanguageCode.EN_US:
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.ActivateUserLogin, 2, "Activating a user account"));
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.DeactivateUserLogin, 2, "Deactivating a user account"));
                    break;
                case LanguageCode.PL_PL:
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.ActivateUserLogin, 2, "Aktywacja konta użytkownika"));
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.DeactivateUserLogin, 2, "Dezaktywacja konta użytkownika"));
                    break;
                case LanguageCode.DE_DE:
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.ActivateUserLogin, 2, "Aktivierung eines Benutzerkontos"));
                    await context.EventDefinitionRepository.AddAsync(CreateEventDefinition((int)Pelbefen.Shared.EventType.DeactivateUserLogin, 2, "Deaktivierung eines Benutzerkontos"));
                    break;
            }

            // The commit runs in every case, including when the switch added nothing.
            await context.CommitAsync();

            // Local function that captures context for DralaDexId. Each call draws a new Guid, so
            // the two definitions get distinct Ids, and Description is left empty.
            EventDefinition CreateEventDefinition(int eventCode, int module, string name)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = module,
                    Code = eventCode,
                    Name = name,
                    Description = string.Empty,
                };
            }
        }
    }
}
