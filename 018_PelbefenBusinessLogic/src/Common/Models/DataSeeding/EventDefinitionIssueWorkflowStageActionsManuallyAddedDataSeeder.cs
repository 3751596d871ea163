/*
 * Seeds the help desk event definition for manually added workflow stage actions, tied to
 * BusinessObjectType.Issue. It writes only when ExistsByCode returns false, so running it again
 * adds nothing. The name is chosen from the context's user language, and the entity is built by
 * EventDefinition.CreateSystem, then added and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionIssueWorkflowStageActionsManuallyAddedDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string name = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Manually added workflow stage actions";
            }
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Ręcznie dodano akcje etapu obiegu";
            }
            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Stufenaktionen des Workflows wurden manuell hinzugefügt";
            }

            // The check runs before any write. The name computed above is used only when the check
            // returns false.
            bool exists = await context.EventDefinitionRepository.ExistsByCode((int)EventType.IssueWorkflowStageActionsManuallyAdded);

            if (!exists)
            {
                var eventDefinition = EventDefinition.CreateSystem(
                    draladexId: context.DralaDexId,
                    eventCode: EventType.IssueWorkflowStageActionsManuallyAdded,
                    module: MHModule.HelpDesk,
                    businessObject: BusinessObjectType.Issue,
                    name: name,
                    description: string.Empty
                );

                await context.EventDefinitionRepository.AddAsync(eventDefinition);
                // The commit sits inside the branch, so a skipped seed performs no commit at all.
                await context.CommitAsync();
            }
        }
    }
}
