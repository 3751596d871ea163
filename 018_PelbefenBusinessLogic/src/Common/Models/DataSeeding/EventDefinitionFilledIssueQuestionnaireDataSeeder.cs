/*
 * Adds one HelpDesk event definition of type FilledIssueQuestionnaire, named from the context's
 * user language, and commits it once the add has been awaited.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class EventDefinitionFilledIssueQuestionnaireDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The language is read once. The three separate ifs below compare against it, and the last
        // one that matches sets the name; otherwise the name stays empty.
        LanguageCode languageCode = context.UserLanguage; 

        string eventDefinitionNameMessage = "";

        if (languageCode == LanguageCode.EN_US) 
        {
            eventDefinitionNameMessage = "Filling out a ticket survey";
        }

        if (languageCode == LanguageCode.PL_PL) 
        {
            eventDefinitionNameMessage = "Wypełnienie ankiety zgłoszenia";
        }

        if (languageCode == LanguageCode.DE_DE) 
        {
            eventDefinitionNameMessage = "Ausfüllen einer Ausgabenumfrage";
        }

                // This uses the MHModule.HelpDesk module and no business object.
                await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.FilledIssueQuestionnaire, MHModule.HelpDesk, eventDefinitionNameMessage));

        await context.CommitAsync();        

        // The local factory closes over context. Each call gets a new Guid and the context's
        // DralaDexId, the enum values are stored as int, and Description is left empty.
        EventDefinition CreateEventDefinition(EventType eventCode, MHModule module, string name)
        {
            EventDefinition eventDefinition = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Module = (int)module,
                Code = (int)eventCode,
                Name = name,
                Description = ""

            };

            return eventDefinition;
        }
    }

}
