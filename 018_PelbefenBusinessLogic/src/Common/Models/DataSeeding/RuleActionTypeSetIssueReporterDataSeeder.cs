/*
 * Seeds the help-desk action type that sets an issue's reporter, at sort position 675, next to the
 * reporter-organization type at 680.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetIssueReporterDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            int newOrderIndex = 675;
            // The name comes from the enum's ToString, keeping ActionName equal to the member
            // name. No existence check precedes the add.
            var action = RuleActionType.CreateSystem(context.DralaDexId, RuleActionTypeEnum.SetIssueReporter.ToString(), RuleActionTypeEnum.SetIssueReporter, MHModule.HelpDesk, BusinessObjectType.Issue, "Set issue reporter", "Ustaw zgłaszającego", "Meldeperson festlegen", "Establecer reportante del ticket", newOrderIndex, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();
        }
    }
}
