/*
 * Adds the new-issue e-mail notification template for the help desk and commits it straight away.
 * A fresh id is drawn before the entity is built so the Subject and Content translation keys can
 * include it. The Name is a single string picked by the context's UserLanguage.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the e-mail notification template that tells the reporter a new service desk issue was
/// registered; it uses the issue placeholders IssueAction replaces.
/// </summary>
public class NewServicedeskNotificationTemplateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var id = Guid.NewGuid();
        await context.NotificationTemplateRepository.AddAsync(new NotificationTemplate
        {
            Id = id,
            DralaDexId = context.DralaDexId,
            NotificationType = (int)NotificationType.EMail,
            Name = context.UserLanguage == LanguageCode.PL_PL ? "Nowe zgłoszenie w Service Desk" : "New service desk issue",
            Recipients = "@{IssueReporter}",
            Subject = Translation.Create($"NotificationTemplate_{id}_Subject",
                "[{IssueNumber}] New issue registered: {IssueSubject}",
                "[{IssueNumber}] Zarejestrowano nowe zgłoszenie: {IssueSubject}",
                "[{IssueNumber}] Neues Ticket registriert: {IssueSubject}",
                "[{IssueNumber}] Nuevo ticket registrado: {IssueSubject}"),
            Content = Translation.Create($"NotificationTemplate_{id}_Content",
                "<p>Your issue <b>{IssueNumber}</b> has been registered.</p><p><b>{IssueSubject}</b></p><p>{IssueDescription}</p>",
                "<p>Twoje zgłoszenie <b>{IssueNumber}</b> zostało zarejestrowane.</p><p><b>{IssueSubject}</b></p><p>{IssueDescription}</p>",
                "<p>Ihr Ticket <b>{IssueNumber}</b> wurde registriert.</p><p><b>{IssueSubject}</b></p><p>{IssueDescription}</p>",
                "<p>Su ticket <b>{IssueNumber}</b> ha sido registrado.</p><p><b>{IssueSubject}</b></p><p>{IssueDescription}</p>"),
            Module = (int)MHModule.HelpDesk,
            BusinessObject = (int)BusinessObjectType.Issue,
        });

        await context.CommitAsync();
    }
}
