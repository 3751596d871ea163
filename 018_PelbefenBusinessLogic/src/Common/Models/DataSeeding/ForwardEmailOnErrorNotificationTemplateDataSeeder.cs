/*
 * Adds one help desk e-mail notification template for Issue objects and commits it. The id is
 * generated first because the Subject and Content translation keys embed it, which keeps each
 * template's keys distinct. The Name is a single string chosen by the context's UserLanguage.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the e-mail notification template used to forward an incoming e-mail message that could not
/// be turned into an issue.
/// </summary>
public class ForwardEmailOnErrorNotificationTemplateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // For an id g, the keys become NotificationTemplate_g_Subject and
        // NotificationTemplate_g_Content.
        var id = Guid.NewGuid();
        await context.NotificationTemplateRepository.AddAsync(new NotificationTemplate
        {
            Id = id,
            DralaDexId = context.DralaDexId,
            NotificationType = (int)NotificationType.EMail,
            Name = context.UserLanguage == LanguageCode.PL_PL ? "Przekazanie wiadomości e-mail po błędzie" : "Forward e-mail on error",
            Subject = Translation.Create($"NotificationTemplate_{id}_Subject",
                "E-mail message could not be processed",
                "Nie udało się przetworzyć wiadomości e-mail",
                "E-Mail-Nachricht konnte nicht verarbeitet werden",
                "No se pudo procesar el mensaje de correo electrónico"),
            Content = Translation.Create($"NotificationTemplate_{id}_Content",
                "<p>The e-mail message below could not be processed and no issue was registered from it.</p>",
                "<p>Poniższej wiadomości e-mail nie udało się przetworzyć i nie zarejestrowano na jej podstawie zgłoszenia.</p>",
                "<p>Die folgende E-Mail-Nachricht konnte nicht verarbeitet werden; es wurde kein Ticket daraus registriert.</p>",
                "<p>El siguiente mensaje de correo electrónico no se pudo procesar y no se registró ningún ticket a partir de él.</p>"),
            Module = (int)MHModule.HelpDesk,
            BusinessObject = (int)BusinessObjectType.Issue,
        });

        await context.CommitAsync();
    }
}
