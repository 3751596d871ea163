/*
 * Builds one event definition with code 77 and module 0, names it in the context's user language,
 * and queues it through EventDefinitionRepository.AddAsync. This method makes no CommitAsync call.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionIssueCommentMentionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string name = string.Empty;
            // The three checks are separate ifs, so each language sets at most one text. Any other
            // language keeps the empty initial name.
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Mentioning person in ticket comment";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Wzmiankowanie osoby w komentarzu zgłoszenia";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Erwähnung einer Person im Ticketkommentar";
            }
            var eventDefinition = CreateEventObject(77, 0, name, context);
            await context.EventDefinitionRepository.AddAsync(eventDefinition);
        }

        /// <summary>
        /// Fills a new EventDefinition with a fresh Guid, the context's DralaDexId and an empty
        /// description. BusinessObject is not set here.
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
