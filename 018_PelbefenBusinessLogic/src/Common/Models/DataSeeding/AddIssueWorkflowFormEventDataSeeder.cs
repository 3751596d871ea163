/*
 * Creates one HelpDesk event definition for adding a workflow form to an issue, naming it in the
 * current user language, and commits it. The local factory gives the definition a new Guid, the
 * context's DralaDexId and an empty description.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddIssueWorkflowFormEventDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var language = context.UserLanguage;
        var name = "";
        // Only English, Polish and German have a name here; any other language leaves name as it
        // was initialised above.
        if (language == LanguageCode.EN_US)
            name = "Adding a workflow form to a ticket";
        else if (language == LanguageCode.PL_PL) name = "Dodanie formularza obiegu do zgłoszenia";
        else if (language == LanguageCode.DE_DE) name = "Hinzufügen eines Workflow-Formulars zu einer Ausgabe";
        await context.EventDefinitionRepository.AddAsync(MakeEvent((int)Pelbefen.Shared.EventType.AddIssueWorkflowForm,
            (int)Pelbefen.Shared.Common.MHModule.HelpDesk, name));
        await context.CommitAsync();

        EventDefinition MakeEvent(int eventCode, int module, string name)
        {
            return new EventDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = ""
            };
        }
    }
}
