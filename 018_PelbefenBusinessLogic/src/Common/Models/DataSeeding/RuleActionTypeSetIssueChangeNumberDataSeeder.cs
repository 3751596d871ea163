/*
 * Seeds the help-desk action type that sets an issue change number, at fixed sort position 650,
 * without checking for an existing row. The Shared namespace alias qualifies the enum as
 * Shared.RuleActionTypeEnum.
 */
using Shared = Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetIssueChangeNumberDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            int newOrderIndex = 650;
            // ActionName is the enum member's string form, matching its code.
            var action = RuleActionType.CreateSystem(context.DralaDexId, Shared.RuleActionTypeEnum.SetIssueChangeNumber.ToString(), Shared.RuleActionTypeEnum.SetIssueChangeNumber, MHModule.HelpDesk, BusinessObjectType.Issue, "Set issue change number", "Ustaw numer zmiany zgłoszenia", "Legen Sie die Ausgabeänderungsnummer fest", "Establecer el número de cambio del ticket", newOrderIndex, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();
        }
    }
}
