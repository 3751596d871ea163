/*
 * Fills in each asset/CI type's full path name in English, Polish, German and Spanish. A child's
 * path joins its parent's path and its own name with " \ ", and a root type's path is just its own
 * name. Types are loaded once with their translations, changed over repeated passes on the same
 * list, and committed together at the end.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetCITypeFullPathNameDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var types = (await context.AssetCITypesRepository.GetAllAsNoTrackingAsync(new DataQuery()
                .AddWith("Name.Entries")
                .AddWith("Description.Entries")
                .AddWith("FullPathName.Entries")))
            .Data;

        // A pass can only fill children whose parent already has a path, so repeating covers one
        // more level per pass. A type whose parent is missing from the list, or whose chain loops,
        // never gets a path, so the loop stops once a pass leaves no fewer types without a path.
        while (types.Any(x => string.IsNullOrEmpty(x.FullPathName?.GetText(context.UserLanguage))))
        {
            var remaining = types.Count(x => string.IsNullOrEmpty(x.FullPathName?.GetText(context.UserLanguage)));
            // The filter is evaluated as the loop runs, so a child listed after its parent can be
            // filled in the same pass as that parent.
            foreach (var type in types.Where(x => string.IsNullOrEmpty(x.FullPathName?.GetText(context.UserLanguage))))
            {
                var parent = types.FirstOrDefault(x => x.Id == type.ParentId);

                if (parent != null && !string.IsNullOrEmpty(parent?.FullPathName?.GetText(context.UserLanguage)))
                {
                    // With a parent path "Hardware" and a type named "Printer", the English path
                    // becomes "Hardware \ Printer". The translation key is built from the English
                    // name.
                    type.FullPathName = Translation.Create("AssetCIType_" + type.Name.GetText(LanguageCode.EN_US) + "_FullPathName",
                        parent!.FullPathName.GetText(LanguageCode.EN_US) + " \\ " + type.Name.GetText(LanguageCode.EN_US),
                        parent!.FullPathName.GetText(LanguageCode.PL_PL) + " \\ " + type.Name.GetText(LanguageCode.PL_PL),
                        parent!.FullPathName.GetText(LanguageCode.DE_DE) + " \\ " + type.Name.GetText(LanguageCode.DE_DE),
                        parent!.FullPathName.GetText(LanguageCode.ES_ES) + " \\ " + type.Name.GetText(LanguageCode.ES_ES)
                        );
                    await context.AssetCITypesRepository.EditAsync(type);
                    continue;
                }

                // A type without a parent is a root, so its name is its whole path. A type whose
                // parent exists but has no path yet is left for a later pass.
                if (!type.ParentId.HasValue)
                {
                    type.FullPathName = Translation.Create("AssetCIType_" + type.Name.GetText(LanguageCode.EN_US) + "_FullPathName",
                        type.Name.GetText(LanguageCode.EN_US),
                        type.Name.GetText(LanguageCode.PL_PL),
                        type.Name.GetText(LanguageCode.DE_DE),
                        type.Name.GetText(LanguageCode.ES_ES)
                    );
                    await context.AssetCITypesRepository.EditAsync(type);
                }
            }

            if (types.Count(x => string.IsNullOrEmpty(x.FullPathName?.GetText(context.UserLanguage))) >= remaining)
            {
                break;
            }
        }

        await context.CommitAsync();
    }
}
