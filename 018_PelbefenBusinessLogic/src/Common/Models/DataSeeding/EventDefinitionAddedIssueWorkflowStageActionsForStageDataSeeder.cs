/*
 * Adds the system event definition for adding all workflow stage actions to a stage, in the
 * HelpDesk module and on issues. It is added only if no definition with that event code exists
 * yet, and the name comes from the user language.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedIssueWorkflowStageActionsForStageDataSeeder : IDataSeeder
    {
         public async Task SeedDataAsync(DAOContext context)
        {
            // Languages other than English, Polish and German leave the name empty.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Added all workflow stage actions for stage";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodano wszystkie akcje etapu obiegu dla etapu";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Alle Workflow‑Phasenaktionen für Stufe hinzugefügt";

            // The existence check is by event code alone, so running the seeder again adds nothing
            // and skips the commit.
            if (!await context.EventDefinitionRepository.ExistsByCode((int)EventType.AddedIssueWorkflowStageActionsForStage))
            {
                var eventDefinition = EventDefinition.CreateSystem(context.DralaDexId, EventType.AddedIssueWorkflowStageActionsForStage, MHModule.HelpDesk, BusinessObjectType.Issue, name, "");
                await context.EventDefinitionRepository.AddAsync(eventDefinition);
                await context.CommitAsync();
            }
        }
    }
}
