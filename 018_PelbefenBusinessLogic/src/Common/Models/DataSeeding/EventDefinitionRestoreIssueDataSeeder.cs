/*
 * Seeds two linked records for restoring a ticket. The first is a help desk event definition named
 * in the context's user language. The second is a RuleActionType for RestoreIssue that carries
 * names in seven languages. Each record is added and committed on its own, so the event definition
 * is persisted before the rule action type is added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionRestoreIssueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Seven languages have explicit texts, and the default arm repeats the English one, so
            // the name is never empty.
            string eventName = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Restore Issue",
                LanguageCode.PL_PL => "Przywrócenie zgłoszenia",
                LanguageCode.DE_DE => "Ticket wiederherstellen",
                LanguageCode.ES_ES => "Restaurar incidencia",
                LanguageCode.FR_FR => "Restaurer le ticket",
                LanguageCode.VI_VN => "Khôi phục yêu cầu",
                LanguageCode.NL_NL => "Ticket herstellen",
                _ => "Restore Issue"
            };

            var eventDefinition = EventDefinition.CreateSystem(
                draladexId: context.DralaDexId,
                eventCode: EventType.RestoredIssue,
                module: MHModule.HelpDesk,
                businessObject: BusinessObjectType.Issue,
                name: eventName,
                description: ""
            );
            await context.EventDefinitionRepository.AddAsync(eventDefinition);
            await context.CommitAsync();

            // The rule action type is not localized through the switch. It stores all seven names
            // at once, takes its act name from the enum member's ToString, and uses 28100m as its
            // order index.
            var ruleActionType = RuleActionType.CreateSystem(
                dralaDexId: context.DralaDexId,
                actName: RuleActionTypeEnum.RestoreIssue.ToString(),
                actCode: RuleActionTypeEnum.RestoreIssue,
                module: MHModule.HelpDesk,
                businessObject: BusinessObjectType.Issue,
                nameEn: "Restore Issue",
                namePl: "Przywróć zgłoszenie",
                nameDe: "Ticket wiederherstellen",
                nameEs: "Restaurar incidencia",
                nameFr: "Restaurer le ticket",
                nameVi: "Khôi phục yêu cầu",
                nameNl: "Ticket herstellen",
                orderIndex: 28100m
            );
            await context.RuleActionTypeRepository.AddAsync(ruleActionType);
            await context.CommitAsync();
        }
    }
}
