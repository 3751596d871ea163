/*
 * Adds a visible HelpDesk rule action type for AISetIssueSubject on issues, named in seven
 * languages. Its order index is read from the stored AISetIssueCategory entry, so that entry is
 * expected to exist before this seeder runs. The new type is placed just after it.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAISetIssueSubjectDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            decimal index = await context.RuleActionTypeRepository.GetRuleActionTypeIndex((int)RuleActionTypeEnum.AISetIssueCategory);

            // Example: a category index of 10000 puts the subject action at 10010, which keeps the
            // two AI actions next to each other.
            index += 10;

            var aiSetIssueSubject = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.AISetIssueSubject.ToString(),
                actCode: RuleActionTypeEnum.AISetIssueSubject, module: MHModule.HelpDesk, businessObject: BusinessObjectType.Issue,
                nameEn: "[AI] Set ticket subject", namePl: "[AI] Ustaw temat zgłoszenia", nameDe: "[AI] Ticket-Betreff festlegen", nameEs: "[AI] Establecer el asunto del ticket",
                nameFr: "[AI] Définir l’objet du ticket", nameVi: "[AI] Đặt tiêu đề yêu cầu", nameNl: "[AI] Onderwerp van het ticket instellen",
                orderIndex: index, hidden: false);

            await context.RuleActionTypeRepository.AddAsync(aiSetIssueSubject);

            await context.CommitAsync();
        }
    }
}
