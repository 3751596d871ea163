/*
 * Fills in a full path name translation for every issue category that has none, using
 * IssueCategoryService.GenerateFullPathName. Categories that already have one are left untouched,
 * so running it again only fills the remaining gaps. Edits are committed once at the end.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueCategoryTranslationsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Name, Description and FullPathName entries are loaded with each category before the path
        // is generated.
        var issueCategories = await context.IssueCategoryRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries").AddWith("FullPathName.Entries"));

        foreach (var issueCategory in issueCategories.Data)
        {
            if (issueCategory.FullPathName is null)
            {
                var newfullname = await IssueCategoryService.GenerateFullPathName(context, issueCategory);
                foreach (var entry in newfullname.Entries)
                {
                    // Every generated entry's Id is cleared before the translation is attached to
                    // the category.
                    entry.Id = Guid.Empty;
                }
                issueCategory.FullPathName = newfullname;

                await context.IssueCategoryRepository.EditAsync(issueCategory);
            }
        }

        await context.CommitAsync();
    }
}
