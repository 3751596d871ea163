/*
 * Seeds the help desk event definition for removing approval from a ticket, tied to
 * BusinessObjectType.Issue. It is built via EventDefinition.CreateSystem, then added and
 * committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionRemoveIssueApprovalDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The switch falls back to English for every language except PL_PL and DE_DE, so the
            // name is never left empty.
            string name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Usunięcie akceptacji ze zgłoszenia",
                LanguageCode.DE_DE => "Entfernen der Genehmigung von einem Ticket",
                _ => "Removing approval from a ticket"
            };

            var eventDefinition = EventDefinition.CreateSystem(
                draladexId: context.DralaDexId,
                eventCode: EventType.RemovedIssueApproval,
                module: MHModule.HelpDesk,
                businessObject: BusinessObjectType.Issue,
                name: name,
                description: ""
            );
            // Add and commit run back to back, so the definition is persisted before the method
            // returns.
            await context.EventDefinitionRepository.AddAsync(eventDefinition);
            await context.CommitAsync();
        }
    }
}
