/*
 * Adds a single HelpDesk event definition of type BeforeRegisteredNewIssue, named from the
 * context's user language, and commits it.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class EventDefinitionBeforeRegisteredNewIssueDataSeeder  : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The name stays empty when the language is none of the three checked below. The checks
        // are separate ifs, so the last one that matches sets the name.
        string eventDefinitionNameMessage = "";

        if (context.UserLanguage == LanguageCode.EN_US) 
        {
            eventDefinitionNameMessage = "Before registering a new ticket";
        }

        if (context.UserLanguage == LanguageCode.PL_PL) 
        {
            eventDefinitionNameMessage = "Przed zarejestrowaniem nowego zgłoszenia";
        }

        if (context.UserLanguage == LanguageCode.DE_DE) 
        {
            eventDefinitionNameMessage = "Bevor Sie eine neue Aufgabe registrieren";
        }

        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(EventType.BeforeRegisteredNewIssue, MHModule.HelpDesk, eventDefinitionNameMessage));

        await context.CommitAsync();        

        // Unlike the factories that take a business object, this one never sets BusinessObject, so
        // that field keeps the entity's default; each call gets a new Guid as its Id.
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
