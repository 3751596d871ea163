/*
 * Inserts a hidden system rule action type for AISetIssueCategory in the HelpDesk module, bound to
 * the Issue business object and named in English, Polish, German and Spanish. Its order index is
 * the value from GetLastOrderIndex moved 1000 further, and the row is then added and committed.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAISetIssueCategoryDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            decimal index = await context.RuleActionTypeRepository.GetLastOrderIndex();

            // For example, a last index of 9000 gives this entry 10000.
            index += 1000;

            var aiSetIssueCategory = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.AISetIssueCategory.ToString(),
                actCode: RuleActionTypeEnum.AISetIssueCategory, module: MHModule.HelpDesk, businessObject: BusinessObjectType.Issue,
                nameEn: "[AI] Set issue category", namePl: "[AI] Ustaw kategorię zgłoszenia", nameDe: "[AI] Problemkategorie festlegen", nameEs: "[AI] Establecer categoría del ticket",
                orderIndex: index, hidden: true);

            await context.RuleActionTypeRepository.AddAsync(aiSetIssueCategory);

            await context.CommitAsync();
        }
    }
}
