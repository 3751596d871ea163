/*
 * Seeds one help desk event definition for desktop agent liquidation, names it in the context's
 * user language, then adds and commits it.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionLiquidatedAgentDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE set a name. Any other language keeps the empty initial
            // value.
            string name = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Desktop agent liquidation";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Likwidacja agenta Desktop";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Desktop-Agent-Liquidation";
            }
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.LiquidatedDesktopAgent, (int)MHModule.HelpDesk, name, context));
            await context.CommitAsync();
        }
        /// <summary>
        /// Builds the entity directly rather than through EventDefinition.CreateSystem. It gets a
        /// new Guid, the context's DralaDexId and an empty description, and no business object is
        /// assigned.
        /// </summary>
        private static EventDefinition CreateEventObject(int eventCode, int module, string name, DAOContext context) => new EventDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = module,
            Code = eventCode,
            Name = name,
            Description = string.Empty
        };
    }
}
