/*
 * Adds the system event definition for adding a parent issue to an issue, in the HelpDesk module
 * and on issues. The name is chosen from the context's user language.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedParentIssueToIssueDataSeeding : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name stays empty unless the language is English, Polish or German.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Adding parent ticket to ticket";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodanie zgłoszenia nadrzędnego do zgłoszenia";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Hinzufügen des übergeordneten Tickets zum Ticket";


            // CreateSystem builds the entity with an empty description. The add happens without
            // checking for an existing definition.
            var eventDefinition = EventDefinition.CreateSystem(context.DralaDexId, EventType.AddedParentIssueToIssue, MHModule.HelpDesk, BusinessObjectType.Issue, name, "");

            await context.EventDefinitionRepository.AddAsync(eventDefinition);
            await context.CommitAsync();
        }
    }
}
