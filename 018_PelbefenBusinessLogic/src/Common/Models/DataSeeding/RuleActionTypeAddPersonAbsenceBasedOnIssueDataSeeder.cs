/*
 * Seeds the AddPersonAbsenceBasedOnIssue rule action type, code 130, in the HelpDesk module at the
 * fixed order index 4550. A private factory creates the entity with a new Guid, the context's
 * DralaDexId and a system translation in English, Polish, German and Spanish. The result is then
 * added and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAddPersonAbsenceBasedOnIssueDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            var addIssueWorkTime = RuleActionType(
                context,
                name: "AddPersonAbsenceBasedOnIssue",
                code: 130,
                module: MHModule.HelpDesk,
                en: "Add person absence",
                pl: "Dodaj nieobecność osoby",
                de: "Abwesenheit der Person hinzufügen",
                es: "Agregar ausencia de una persona",
                orderIndex: 4550);

            await context.RuleActionTypeRepository.AddAsync(addIssueWorkTime);

            await context.CommitAsync();
        }

        /// <summary>
        /// This factory assigns no BusinessObject. Its translation key follows the action code,
        /// which gives RuleActionType_Name_130 here, and Hidden is false unless passed.
        /// </summary>
        private static RuleActionType RuleActionType(DAOContext context, string name, int code, MHModule module, string en, string pl, string de, string es,
            decimal orderIndex, bool hidden = false) => new RuleActionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionName = name,
                ActionCode = code,
                Module = module,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Translation.CreateSystem(key: $"RuleActionType_Name_{code}",
                    en: en, pl: pl, de: de, es: es)
            };
    }
}
