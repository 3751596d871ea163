/*
 * Adds the system event definition for adding a solution to an issue, in the HelpDesk module and
 * on issues. Its name comes from the user language.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedSolutionToIssueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // English, Polish and German get their own names. Any other language keeps the empty
            // string.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Adding solution to ticket";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodanie rozwiązania do zgłoszenia";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Lösung zum Ticket hinzufügen";

           
            // CreateSystem builds the entity with an empty description. It is added and committed
            // without checking whether one already exists.
            var eventDefinition = EventDefinition.CreateSystem(context.DralaDexId, EventType.AddedSolutionToIssue, MHModule.HelpDesk, BusinessObjectType.Issue, name, "");

            await context.EventDefinitionRepository.AddAsync(eventDefinition);
            await context.CommitAsync();
        }
    }
}
