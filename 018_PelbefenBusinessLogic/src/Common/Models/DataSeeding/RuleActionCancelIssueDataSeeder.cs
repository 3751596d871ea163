/*
 * Registers one system rule action type, CancelIssue, for help-desk issues. It carries seven
 * localized display names, its enum member's name as its action name and order index 28000, and it
 * is added through the repository and committed immediately.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RuleActionCancelIssueDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        RuleActionType ruleActionType = RuleActionType.CreateSystem(context.DralaDexId,
            actName: RuleActionTypeEnum.CancelIssue.ToString(),
            actCode: RuleActionTypeEnum.CancelIssue,
            module: MHModule.HelpDesk,
            businessObject: BusinessObjectType.Issue,
            "Cancel Issue", "Anuluj zgłoszenie", "Ticket stornieren",
            "Cancelar incidencia", "Annuler le ticket", "Hủy yêu cầu",
            "Ticket annuleren",
            orderIndex: 28000m);
        await context.RuleActionTypeRepository.AddAsync(ruleActionType);
        
        await context.CommitAsync();
    }
}
