/*
 * Seeds two help desk event definitions for JIRA issue status and priority updates, both tied to
 * BusinessObjectType.Issue. Each is built via EventDefinition.CreateSystem and added one at a
 * time, and a single commit follows.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionJiraStatusPriorityDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // English texts are the defaults here, so any language other than PL_PL and DE_DE,
            // EN_US included, keeps them. The branches below overwrite both names together.
            string issueStatus = "Updated JIRA issue status";
            string priority = "Updated JIRA issue priority";

            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                issueStatus = "Aktualizacja statusu zgłoszenia JIRA";
                priority = "Aktualizacja priorytetu zgłoszenia JIRA";
            }

            if (context.UserLanguage == LanguageCode.DE_DE)
            {
                issueStatus = "Aktualisierter JIRA-Problemstatus";
                priority = "Aktualisierte Priorität des JIRA-Tickets";
            }

            // Both definitions share the context's DralaDexId, the module and the business object.
            // They differ only in event code and name.
            var newObjs = new List<EventDefinition> {
                EventDefinition.CreateSystem(
                    draladexId: context.DralaDexId,
                    eventCode: EventType.UpdatedJiraIssueStatus,
                    module: MHModule.HelpDesk,
                    businessObject: BusinessObjectType.Issue,
                    name: issueStatus,
                    description: ""
                ),
                EventDefinition.CreateSystem(
                    draladexId: context.DralaDexId,
                    eventCode: EventType.UpdatedJiraIssuePriority,
                    module: MHModule.HelpDesk,
                    businessObject: BusinessObjectType.Issue,
                    name: priority,
                    description: ""
                )
            };

            foreach (var obj in newObjs)
            {
                await context.EventDefinitionRepository.AddAsync(obj);
            }

            // One commit after the loop persists both additions together. The list order sets the
            // AddAsync order: status before priority.
            await context.CommitAsync();
        }
    }
}
