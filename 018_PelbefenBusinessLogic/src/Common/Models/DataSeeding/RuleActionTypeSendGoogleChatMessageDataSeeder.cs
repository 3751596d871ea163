using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the help desk action that sends a Google Chat message, next to the Microsoft Teams one (201).
/// </summary>
public class RuleActionTypeSendGoogleChatMessageDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "SendGoogleChatMessage",
            RuleActionTypeEnum.SendGoogleChatMessage,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "[Google Chat] Send message",
            "[Google Chat] Wyślij wiadomość",
            "[Google Chat] Nachricht senden",
            "[Google Chat] Enviar mensaje",
            200,
            false));

        await context.CommitAsync();
    }
}
