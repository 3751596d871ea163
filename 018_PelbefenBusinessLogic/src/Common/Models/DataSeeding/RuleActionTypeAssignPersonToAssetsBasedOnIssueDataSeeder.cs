/*
 * Creates the AssignPersonToAssetsBasedOnIssue rule action type, code 124, in the HelpDesk module
 * at the fixed order index 5600, with names in English, Polish, German and Spanish. The private
 * factory fills in the entity and its name translation, and SeedDataAsync adds and commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAssignPersonToAssetsBasedOnIssueDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            var assignPersonToAssetsBasedOnIssue = RuleActionType(context, actName: "AssignPersonToAssetsBasedOnIssue", actCode: 124,
                module: MHModule.HelpDesk,
                nameEn: "Assign person to assets", namePl: "Przypisz osobę do zasobów",
                nameDe: "Personen den Anlagen zuordnen", nameEs: "Asignar persona a activos",
                orderIndex: 5600);

            await context.RuleActionTypeRepository.AddAsync(assignPersonToAssetsBasedOnIssue);

            await context.CommitAsync();
        }

        /// <summary>
        /// The business object is not a parameter; it is hard-coded to Issue here. Id is a new
        /// Guid, the translation key comes from actCode (RuleActionType_Name_124 for this call),
        /// and Hidden defaults to false.
        /// </summary>
        private static RuleActionType RuleActionType(DAOContext context, string actName, int actCode, MHModule module,
            string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden = false) => new RuleActionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionName = actName,
                ActionCode = actCode,
                Module = module,
                BusinessObject = (int)BusinessObjectType.Issue,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Translation.CreateSystem(key: $"RuleActionType_Name_{actCode}",
                    en: nameEn, pl: namePl, de: nameDe, es: nameEs)
            };
    }
}
