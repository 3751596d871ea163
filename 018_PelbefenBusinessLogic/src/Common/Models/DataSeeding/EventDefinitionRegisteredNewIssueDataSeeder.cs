/*
 * Picks a name from the context's user language and builds one EventDefinition with the
 * RegisteredNewIssue code and the HelpDesk module through the private factory. The definition is
 * then added and committed.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the event definition for registering a new ticket, in MHModule.HelpDesk.
    /// </summary>
    public class EventDefinitionRegisteredNewIssueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE assign a name, each in its own check. Other languages
            // keep the empty initial value.
            string name = "";
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Registering a new ticket";
            }

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Rejestracja nowego zgłoszenia";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Registrierung einer neuen Ausgabe";
            }

            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.RegisteredNewIssue, (int)MHModule.HelpDesk, name, context));
            // Committing here persists the definition within this seeder's own call, right after
            // it is added.
            await context.CommitAsync();
        }

        /// <summary>
        /// Each call gets a new Guid and the context's DralaDexId. BusinessObject is left unset.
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
