/*
 * Registers two Jira rule action types for HelpDesk issues and one Jira issue-transfer event
 * definition, all under the context's DralaDexId. Each action type gets a system name, an enum
 * value, a module, an object type, four display strings (English, Polish, German, Spanish) and a
 * trailing number. Both action types are added first, then the event definition. A single
 * CommitAsync at the end follows all three AddAsync calls.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class JiraTransferEventAssignPersonSynchronizeActionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name string and the RuleActionTypeEnum member match, so the stored name and the
            // enum value refer to the same action.
            var assignPerson = RuleActionType.CreateSystem(
                context.DralaDexId,
                "JiraIssueAssignPerson",
                RuleActionTypeEnum.JiraIssueAssignPerson,
                Shared.Common.MHModule.HelpDesk,
                Shared.Common.BusinessObjectType.Issue,
                "[Jira] Assign person",
                "[Jira] Przypisz opiekuna",
                "[Jira] Person zuordnen",
                "[Jira] Asignar persona",
                2835
                );
            var jiraSynchronizeData = RuleActionType.CreateSystem(
               context.DralaDexId,
               "JiraSynchronizeData",
               RuleActionTypeEnum.JiraSynchronizeData,
               Shared.Common.MHModule.HelpDesk,
               Shared.Common.BusinessObjectType.Issue,
               "[Jira] Synchronize data",
               "[Jira] Synchronizuj dane",
               "[Jira] Daten synchronisieren",
               "[Jira] Sincronizar datos",
               2836
               );
            await context.RuleActionTypeRepository.AddAsync(assignPerson);
            await context.RuleActionTypeRepository.AddAsync(jiraSynchronizeData);

            // The event definition uses CoreModule and AbstractModel, not the HelpDesk and Issue
            // pair that both action types use. It passes only one Polish display string and an
            // empty second string.
            var jiraTransferIssue = EventDefinition.CreateSystem(
                context.DralaDexId,
                EventType.JiraIssueTransfer,
                Shared.Common.MHModule.CoreModule,
                Shared.Common.BusinessObjectType.AbstractModel,
                "Przekazanie zgłoszenia Jira",
                ""
                );
            await context.EventDefinitionRepository.AddAsync(jiraTransferIssue);

            // Commit runs once, after all three AddAsync calls.
            await context.CommitAsync();
        }
    }
}
