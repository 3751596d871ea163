/*
 * Seeds the help-desk action type that sets the reporter's organization on an issue, at sort
 * position 680, right after the reporter type at 675.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetIssueReporterOrganizationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            int newOrderIndex = 680;
            // ActionName and the code both come from the same enum member, so they stay
            // consistent. The add runs unconditionally and CommitAsync persists it.
            var action = RuleActionType.CreateSystem(context.DralaDexId, RuleActionTypeEnum.SetIssueReporterOrganization.ToString(), RuleActionTypeEnum.SetIssueReporterOrganization, MHModule.HelpDesk, BusinessObjectType.Issue, "Set reporter organization", "Ustaw organizację zgłaszającego", "Organisation des Meldenden festlegen", "Establecer la organización del reportante", newOrderIndex, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();
        }
    }
}
