/*
 * Seeds one event definition for new user account registration under MHModule.UserManagement,
 * named in the context's user language. It is queued through AddAsync, and this method makes no
 * CommitAsync call.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionRegisteredNewUserAccountDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // EN_US, PL_PL and DE_DE each set the name. Any other language leaves it empty.
            string name = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Registering a new user account";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Rejestracja nowego konta użytkownika";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Ein neues Benutzerkonto registrieren";
            }
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.RegisteredNewUserAccount, (int)MHModule.UserManagement, name, context));
        }

        /// <summary>
        /// Fills Id with a fresh Guid and copies DralaDexId from the context. The description is
        /// left empty and BusinessObject unset.
        /// </summary>
        private static EventDefinition CreateEventObject(int eventCode, int module, string name, DAOContext context) => new EventDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = module,
            Code = eventCode,
            Name = name,
            Description = "",
        };
    }
}
