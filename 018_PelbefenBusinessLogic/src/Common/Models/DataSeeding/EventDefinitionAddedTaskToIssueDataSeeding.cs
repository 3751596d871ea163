/*
 * Adds the HelpDesk event definition for adding a task to an issue. The entity is built by a local
 * function and committed right away.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedTaskToIssueDataSeeding : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name stays empty for languages other than English, Polish and German.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Adding task to ticket";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodanie zadania do zgłoszenia";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Aufgabe zum Ticket hinzufügen";

            // New is a local function declared further down and usable here. The add runs without
            // checking for an existing definition.
            await context.EventDefinitionRepository.AddAsync(New((int)EventType.AddedTaskToIssue, (int)MHModule.HelpDesk, name));
            await context.CommitAsync();

            // Unlike the sub-issue seeder's helper, this one does not set BusinessObject, so it
            // keeps the default value of its type.
            EventDefinition New(int eventCode, int module, string name) => new EventDefinition()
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
}
