/*
 * Rewrites the stored full path name of every issue category so that path separators become
 * backslashes, for example "Hardware failure/Printer failure" becomes "Hardware failure\Printer
 * failure". A second run changes nothing further, since no forward slashes remain.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueCategoryFullPathNameConverterDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // FullPathName.Entries is loaded eagerly so that the texts of every language can be
        // changed in place.
        var issueCategories = await context.IssueCategoryRepository.GetAllAsync(new GetIssueCategoryListQuery().AddWith("FullPathName.Entries"));

        foreach (var issueCategory in issueCategories.Data)
        {
            // Categories with no full path name yet are skipped.
            if (issueCategory.FullPathName is not null)
            {
                foreach (var translationEntryDO in issueCategory.FullPathName.Entries)
                {
                    translationEntryDO.Text = translationEntryDO.Text.Replace('/', '\\');
                }

                // The translation itself is saved through TranslationRepository, not through the
                // category.
                await context.TranslationRepository.EditAsync(issueCategory.FullPathName);
            }
        }

        await context.CommitAsync();
    }
}
