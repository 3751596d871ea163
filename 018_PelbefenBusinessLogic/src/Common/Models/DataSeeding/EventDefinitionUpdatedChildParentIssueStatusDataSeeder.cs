/*
 * Adds the HelpDesk event definitions for updated child and parent issue status when they are not
 * already stored. Their names are localized through GetLocalized for the user's language. Each
 * missing definition is built with EventDefinition.CreateSystem and tied to the Issue business
 * object. The definitions are collected in a list, then added and committed in one go.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionUpdatedChildParentIssueStatusDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name is looked up from a map of EN_US, PL_PL, DE_DE and ES_ES texts.
            // GetLocalized decides what any other language gets.
            var updatedChildIssueStatusName = context.UserLanguage.GetLocalized(new Dictionary<LanguageCode, string>
            {
                { LanguageCode.EN_US, "Updated child issue status" },
                { LanguageCode.PL_PL, "Aktualizacja statusu zgłoszenia podrzędnego" },
                { LanguageCode.DE_DE, "Status des untergeordneten Tickets aktualisiert" },
                { LanguageCode.ES_ES, "Estado del incidente hijo actualizado" },
            });
            var updatedParentIssueStatusName = context.UserLanguage.GetLocalized(new Dictionary<LanguageCode, string>
            {
                { LanguageCode.EN_US, "Updated parent issue status" },
                { LanguageCode.PL_PL, "Aktualizacja statusu zgłoszenia nadrzędnego" },
                { LanguageCode.DE_DE, "Status des übergeordneten Tickets aktualisiert" },
                { LanguageCode.ES_ES, "Estado del incidente padre actualizado" },
            });
            var eventDefinitionToAdd = new List<EventDefinition>();
            // Each code is checked on its own, so if one of the two already exists, only the other
            // is added.
            if (!await context.EventDefinitionRepository.ExistsByCode((int)EventType.UpdatedChildIssueStatus))
                eventDefinitionToAdd.Add(EventDefinition.CreateSystem(context.DralaDexId, EventType.UpdatedChildIssueStatus, MHModule.HelpDesk, BusinessObjectType.Issue, updatedChildIssueStatusName, ""));
            if (!await context.EventDefinitionRepository.ExistsByCode((int)EventType.UpdatedParentIssueStatus))
                eventDefinitionToAdd.Add(EventDefinition.CreateSystem(context.DralaDexId, EventType.UpdatedParentIssueStatus, MHModule.HelpDesk, BusinessObjectType.Issue, updatedParentIssueStatusName, ""));

            // When both codes already exist the list stays empty and no commit is made, so running
            // the seeder again adds nothing.
            if (eventDefinitionToAdd.Count > 0)
            {
                foreach (var eventDefinition in eventDefinitionToAdd)
                {
                    await context.EventDefinitionRepository.AddAsync(eventDefinition);
                }
                await context.CommitAsync();
            }
        }
    }
}
