/*
 * Registers the visible MantisAddIssue system rule action type for HelpDesk issues, with names in
 * seven languages. It reads GetLastOrderIndex and adds 100 so the entry follows the current last
 * one, then inserts it and commits.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAddMantisIssueDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            decimal index = await context.RuleActionTypeRepository.GetLastOrderIndex();

            // With a last index of 7000, for instance, this action gets 7100.
            index += 100;

            var mantisAction = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.MantisAddIssue.ToString(),
                actCode: RuleActionTypeEnum.MantisAddIssue, module: MHModule.HelpDesk, businessObject: BusinessObjectType.Issue,
                nameEn: "[Mantis] Create a ticket", namePl: "[Mantis] Dodaj zgłoszenie", nameDe: "[Mantis] Problem erstellen",
                nameEs: "[Mantis] Crear un ticket", nameFr: "[Mantis] Créer un ticket", nameVi: "[Mantis] Tạo yêu cầu",
                nameNl: "[Mantis] Ticket aanmaken", orderIndex: index, hidden: false);

            await context.RuleActionTypeRepository.AddAsync(mantisAction);

            await context.CommitAsync();
        }
    }
}
