/*
 * Adds one help desk rule action type for Issue objects through CreateSystem and commits it on its
 * own. No existing entry is looked for first.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the Jira action that transfers the issue attachments, next to the Jira issue labels action (2825).
/// </summary>
public class RuleActionTypeJiraIssueTransferAttachmentsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // All four labels carry the same bracketed prefix. The string key matches the enum member
        // name passed right after it.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "JiraIssueTransferAttachments",
            RuleActionTypeEnum.JiraIssueTransferAttachments,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "[Jira] Transfer attachments",
            "[Jira] Przekaż załączniki",
            "[Jira] Anhänge übertragen",
            "[Jira] Transferir archivos adjuntos",
            2826,
            false));

        await context.CommitAsync();
    }
}
