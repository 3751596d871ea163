/*
 * Adds the event definition for adding a sub-issue to an issue, in the HelpDesk module. The entity
 * is built by a local function instead of CreateSystem.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionAddedSubIssueToIssueDataSeeding : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Any language other than English, Polish or German leaves the name empty.
            var name = string.Empty;

            if (context.UserLanguage == LanguageCode.EN_US)
                name = "Adding sub-ticket to ticket";

            if (context.UserLanguage == LanguageCode.PL_PL)
                name = "Dodanie pod zgłoszenia do zgłoszenia";

            if (context.UserLanguage == LanguageCode.DE_DE)
                name = "Hinzufügen einer Serviceanfrage zum Ticket";

            // The local function New is declared below but can be called here, since C# local
            // functions are visible across the whole method body. It captures context for the
            // tenant Id. No existence check is made before the add.
            await context.EventDefinitionRepository.AddAsync(New((int)EventType.AddedSubIssueToIssue, (int)MHModule.HelpDesk, name));
            await context.CommitAsync();

            // BusinessObject is set to Issue here; Id and DralaDexId come from the context, and
            // Description is empty.
            EventDefinition New(int eventCode, int module, string name) => new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                BusinessObject = (int)BusinessObjectType.Issue,
                Code = eventCode,
                Name = name,
                Description = "",
            };
        }
    }
}
