/*
 * Seeds the help-desk action type that sets Jira issue labels, bound to the Issue business object,
 * at sort position 2825, with names in four languages.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetJiraIssueLabelsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // ActionName is a literal string, not derived from the enum, so renaming the enum
            // member does not change it.
            var action = RuleActionType.CreateSystem(
                context.DralaDexId,
                "SetJiraIssueLabels",
                RuleActionTypeEnum.SetJiraIssueLabels,
                MHModule.HelpDesk,
                BusinessObjectType.Issue,
                "[Jira] Set issue labels",
                "[Jira] Ustaw tagi zgłoszenia",
                "[Jira] Problembezeichnungen hinzufügen",
                "[Jira] Establecer etiquetas del ticket",
                2825,
                false);

            // Added without an existence check, then saved by CommitAsync.
            await context.RuleActionTypeRepository.AddAsync(action);
            await context.CommitAsync();
        }
    }
}
