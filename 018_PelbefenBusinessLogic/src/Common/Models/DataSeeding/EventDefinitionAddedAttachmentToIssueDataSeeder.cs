/*
 * Adds the system event definition for adding an attachment to an issue in the HelpDesk module.
 * Its name comes from the context's user language.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedAttachmentToIssueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // English, Polish and German each get their own name. Any other language leaves the
            // name as an empty string.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Adding attachment to ticket";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodanie załącznika do zgłoszenia";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Anhang zum Ticket hinzufügen";


            // The entity is built by CreateSystem with an empty description. No check for an
            // existing definition is made before the add.
            var eventDefinition = EventDefinition.CreateSystem(context.DralaDexId, EventType.AddedAttachmentToIssue, MHModule.HelpDesk, BusinessObjectType.Issue, name, "");

            await context.EventDefinitionRepository.AddAsync(eventDefinition);
            await context.CommitAsync();
        }
    }
}
