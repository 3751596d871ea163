/*
 * Moves legacy plain-text announcement titles and contents into Translation objects for
 * announcements that still lack one, and commits once after the loop.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnnouncementTranslationsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Requests Title and Content with their entries, so the null checks below test the
            // stored translations.
            var query = new DataQuery()
                .AddWith("Title.Entries")
                .AddWith("Content.Entries");
            var items = (await context.AnnouncementRepository.GetAllAsync(query)).Data;
            foreach (AnnouncementDO item in items)
            {
                if (item.Title == null && item.TitleOld != null)
                {
                    // The old text is passed as both text arguments. The key embeds the Id, as in
                    // Announcement_{Id}_Title, while content uses the _Description suffix.
                    item.Title = Translation.Create($"Announcement_{item.Id}_Title", item.TitleOld!, item.TitleOld!);
                    await context.AnnouncementRepository.EditAsync(item);
                }
                if (item.Content == null && item.ContentOld != null)
                {
                    item.Content = Translation.Create($"Announcement_{item.Id}_Description", item.ContentOld!, item.ContentOld!);
                    await context.AnnouncementRepository.EditAsync(item);
                }
            }
            await context.CommitAsync();
        }
    }
}
