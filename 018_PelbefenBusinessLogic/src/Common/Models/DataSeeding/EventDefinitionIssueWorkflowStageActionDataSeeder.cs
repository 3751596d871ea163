/*
 * Picks two names from the context's user language, then queues one event definition per name
 * through the repository. The EventType and MHModule enum values are cast to the int parameters
 * the private factory takes. Both AddAsync calls are awaited in turn, and the method itself never
 * calls CommitAsync.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds two event definitions, one for an enqueued workflow stage action and one for a
    /// processed one, both in MHModule.HelpDesk.
    /// </summary>
    public class EventDefinitionIssueWorkflowStageActionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Both names start empty and stay empty for any language other than the three handled
            // below. Each branch sets both names, so the pair always comes from the same language.
            string name = "";
            string processedIssueWorkflowStageActionEventName = "";
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                name = "Added new workflow stage action to invoke";
                processedIssueWorkflowStageActionEventName = "Processed workflow stage action";
            }

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Dodano nową akcję etapu obiegu do wykonania";
                processedIssueWorkflowStageActionEventName = "Wykonano akcję etapu obiegu";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Neue Workflow-Phasenaktion zum Aufrufen hinzugefügt";
                processedIssueWorkflowStageActionEventName = "Verarbeitete Workflow-Phasenaktion";
            }

            // The enqueued-action definition is added before the processed one, and each gets its
            // own Guid from CreateEventObject.
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.AddedNewIssueWorkflowStageAction, (int)MHModule.HelpDesk, name, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventObject((int)EventType.ProcessedIssueWorkflowStageAction, (int)MHModule.HelpDesk, processedIssueWorkflowStageActionEventName, context));
        }

        /// <summary>
        /// Sets a new Guid, the DralaDexId taken from the context and an empty description. No
        /// business object is assigned.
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
