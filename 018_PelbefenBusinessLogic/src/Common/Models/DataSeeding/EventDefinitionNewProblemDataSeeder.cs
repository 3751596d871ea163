/*
 * Chooses one name from the context's user language and passes it with the RegisteredNewProblem
 * code to the private factory. The resulting EventDefinition is then added and committed in one
 * sequence.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the event definition for registering a new problem, in MHModule.HelpDesk.
    /// </summary>
    public class EventDefinitionNewProblemDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Three separate if checks cover EN_US, PL_PL and DE_DE. Other languages leave the
            // name empty.
            string name = "";
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Registering a new problem";
            }

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Rejestracja nowego problemu";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Registrierung eines neuen Problems";
            }

            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.RegisteredNewProblem, (int)MHModule.HelpDesk, name, context));
            await context.CommitAsync();
        }

        /// <summary>
        /// Sets Id, DralaDexId, module, code, name and an empty description. BusinessObject is left
        /// at its default.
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
