using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ObserverEventDataSeeder : IDataSeeder
{
    /// <summary>
    /// Adds an event definition with code 26 in module 0 and renames the assign-observer event,
    /// using names in the context's user language.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        var langugage = context.UserLanguage;
        string defIssue = "Assigning oneself as an observer to a ticket";
        string transl2 = "Assign an observer to the report";
        // For any language other than English, Polish or German both names use the English text.
        if (langugage == LanguageCode.EN_US)
        {
            defIssue = "Assigning oneself as an observer to a ticket";
            transl2 = "Assign an observer to the report";
        }
        else if (langugage == LanguageCode.PL_PL)
        {
            defIssue = "Przypisanie siebie jako obserwatora do zgłoszenia";
            transl2 = "Przypisanie obserwatora do zgłoszenia";
        }
        else if (langugage == LanguageCode.DE_DE)
        {
            defIssue = "Selbstzuweisung als Beobachter zu einer Ausgabe";
            transl2 = "Weisen Sie dem Bericht einen Beobachter zu";
        }

        // This always adds a new row, so running the seeder again adds a second definition with
        // code 26.
        await context.EventDefinitionRepository.AddAsync(New(26, 0, defIssue));
        var eventDef10 = (await context.EventDefinitionRepository.GetByCode((int)Pelbefen.Shared.EventType.AssignIssueObserver))
            .Data.FirstOrDefault();
        // The rename is skipped when no event with that code exists; the new definition is still
        // added.
        if (eventDef10 != null)
        {
            eventDef10.Name = transl2;
            await context.EventDefinitionRepository.EditAsync(eventDef10);
        }
        await context.CommitAsync();

        // Local factory that gives each definition a fresh Guid and ties it to the context's
        // DralaDexId.
        EventDefinition New(int eventCode, int module, string name)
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
