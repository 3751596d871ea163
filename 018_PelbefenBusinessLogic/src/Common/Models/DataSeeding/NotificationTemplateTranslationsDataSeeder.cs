/*
 * Turns the older plain-text subject and body of each notification template into translation
 * records. It loads every template with its Subject and Content entries, builds a translation from
 * the old text only where the new one is missing and there is old text to copy, and commits once
 * at the end. Templates with neither gap are left unchanged.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Core;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class NotificationTemplateTranslationsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var items = (await context.NotificationTemplateRepository.GetAllAsync(new Utilities.DataQueries.DataQuery()
            .AddWith("Subject.Entries")
            .AddWith("Content.Entries")))
            .Data;

        foreach (var item in items)
        {
            if (item.Subject == null && item.SubjectOld != null)
            {
                // The key is built from the template Id, for example
                // "NotificationTemplate_{Id}_Subject", so each template gets its own key. A
                // template missing both translations is passed to EditAsync twice, once per field.
                item.Subject = Translation.Create($"NotificationTemplate_{item.Id}_Subject", item.SubjectOld);
                        await context.NotificationTemplateRepository.EditAsync(item);
            }

            if (item.Content == null && item.ContentOld != null)
            {
                item.Content = Translation.Create($"NotificationTemplate_{item.Id}_Content", item.ContentOld);
                await context.NotificationTemplateRepository.EditAsync(item);
            }
        }
        await context.CommitAsync();
    }
}
