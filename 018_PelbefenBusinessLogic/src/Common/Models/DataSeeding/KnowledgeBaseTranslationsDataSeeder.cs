/*
 * Moves knowledge base categories, knowledge bases and posts from their older plain-text fields
 * into Translation objects. KnowledgeBaseTranslationsDataSeeder1 handles categories.
 * KnowledgeBaseTranslationsDataSeeder2 handles knowledge bases and then posts. Only records whose
 * new Name or Title is still null and whose old value is set are converted. The record gets
 * translations keyed by entity type and Id, and is passed to the repository's edit method. Each
 * seeder commits once at the end. Records that are already converted, or that have no old value,
 * are left alone, so running the seeders again does not touch them.
 */
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBaseTranslationsDataSeeder1 : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Categories come from GetAllAsNoTrackingAsync with the Name and Description
            // translation entries included. This lets the null check below tell whether a
            // translation already exists. Changes are sent through EditTranslationsAsync.
            var categories = (await context.KnowledgeBaseCategoryRepository.GetAllAsNoTrackingAsync(new DataQuery()
                .AddWith(nameof(KnowledgeBaseCategory.Name) + "." + nameof(Translation.Entries))
                .AddWith(nameof(KnowledgeBaseCategory.Description) + "." + nameof(Translation.Entries))
            )).Data;
            
            foreach (var cat in categories)
            {   
                // Name is null only for categories not yet migrated; NameOld must be set, or there
                // is nothing to copy.
                if (cat.Name == null && cat.NameOld != null)
                {
                    // The key is built from the category Id: a category with Id 7 gets
                    // KnowledgeBaseCategory_7_Name and KnowledgeBaseCategory_7_Description. A null
                    // DescriptionOld becomes an empty description rather than a null one.
                    cat.Name = Domain.Entities.Translations.Translation.Create($"KnowledgeBaseCategory_{cat.Id}_Name",
                        cat.NameOld ?? "");
                    cat.Description = Domain.Entities.Translations.Translation.Create($"KnowledgeBaseCategory_{cat.Id}_Description",
                        cat.DescriptionOld ?? "");
                    await context.KnowledgeBaseCategoryRepository.EditTranslationsAsync(cat);
                }
            }
            
            await context.CommitAsync();
        }
    }
    
    public class KnowledgeBaseTranslationsDataSeeder2 : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Knowledge bases are loaded with their Name and Description translation entries, so
            // the null check sees any translation that already exists.
            var bases = (await context.KnowledgeBaseRepository.GetAllAsync(new DataQuery()
                .AddWith(nameof(KnowledgeBase.Name) + "." + nameof(Translation.Entries))
                .AddWith(nameof(KnowledgeBase.Description) + "." + nameof(Translation.Entries))
            )).Data;
            foreach (var b in bases)
            {   
                if (b.Name == null && b.NameOld != null)
                {
                    // KnowledgeBaseCategories is set to null before EditAsync, so the edit is
                    // given the knowledge base without its category collection.
                    b.KnowledgeBaseCategories = null;
                    b.Name = Domain.Entities.Translations.Translation.Create($"KnowledgeBase_{b.Id}_Name", b.NameOld ?? "");
                    b.Description = Domain.Entities.Translations.Translation.Create($"KnowledgeBase_{b.Id}_Description", b.DescriptionOld ?? "");
                    await context.KnowledgeBaseRepository.EditAsync(b);
                }
            }

            var posts = (await context.KnowledgeBasePostRepository.GetAllAsync(new DataQuery()
                .AddWith(nameof(KnowledgeBasePost.Title) + "." + nameof(Translation.Entries))
                .AddWith(nameof(KnowledgeBasePost.Summary) + "." + nameof(Translation.Entries))
                .AddWith(nameof(KnowledgeBasePost.Body) + "." + nameof(Translation.Entries))
            )).Data;
            foreach (var p in posts)
            {
                if (p.Title == null && p.TitleOld != null)
                {
                    // Post keys follow the same pattern: post 5 gets KnowledgeBasePost_5_Name for
                    // its title and KnowledgeBasePost_5_Summary for its summary. Null old values
                    // become empty text.
                    p.Title = Domain.Entities.Translations.Translation.Create($"KnowledgeBasePost_{p.Id}_Name", p.TitleOld ?? "");
                    p.Summary = Domain.Entities.Translations.Translation.Create($"KnowledgeBasePost_{p.Id}_Summary", p.SummaryOld ?? "");
                    p.Body = Domain.Entities.Translations.Translation.Create($"KnowledgeBasePost_{p.Id}Body", p.BodyOld ?? "");
                    await context.KnowledgeBasePostRepository.EditAsync(p);
                }
            }
            
            // One commit saves both the knowledge base edits and the post edits made above.
            await context.CommitAsync();
        }
    }

}
