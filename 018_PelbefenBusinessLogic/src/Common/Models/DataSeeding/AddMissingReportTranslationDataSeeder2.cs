/*
 * Fills in missing Spanish, French, Vietnamese and Dutch report-definition names by copying
 * existing text into a new language entry. Four passes run in that order. Each asks the repository
 * for report definitions that lack one language's name, reloads each name translation with its
 * Entries, and adds one entry when that language's text is still null. The copied text is English,
 * else Polish, else an empty string, and all passes share a single commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddMissingReportTranslationDataSeeder2 : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var reportTypes = (await context.ReportDefinitionRepository.GetAllWithNoSpanishName()).Data;

        foreach (var rt in reportTypes)
        {
            var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), rt.NameId);
            // A missing translation is skipped, and the TextEs check stops a translation that
            // already has Spanish text from gaining a second entry. Example: TextEn null and
            // TextPl "Raport" gives a Spanish entry reading "Raport".
            if (translation is not null && translation.TextEs is null)
            {
                translation.Entries.Add(new TranslationEntryDO(translation.TextEn ?? translation.TextPl ?? "", LanguageCode.ES_ES));
                await context.TranslationRepository.EditAsync(translation);
            }
        }

        var reportTypes2 = (await context.ReportDefinitionRepository.GetAllWithNoFrenchName()).Data;

        foreach (var rt in reportTypes2)
        {
            var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), rt.NameId);
            // Same rule as the Spanish pass, applied to French: only a null TextFr gets an entry,
            // using the same English, then Polish, then empty fallback.
            if (translation is not null && translation.TextFr is null)
            {
                translation.Entries.Add(new TranslationEntryDO(translation.TextEn ?? translation.TextPl ?? "", LanguageCode.FR_FR));
                await context.TranslationRepository.EditAsync(translation);
            }
        }

        var reportTypes3 = (await context.ReportDefinitionRepository.GetAllWithNoVietnameseName()).Data;
        foreach (var rt in reportTypes3)
        {
            var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), rt.NameId);
            if (translation is not null && translation.TextVi is null)
            {
                translation.Entries.Add(new TranslationEntryDO(translation.TextEn ?? translation.TextPl ?? "", LanguageCode.VI_VN));
                await context.TranslationRepository.EditAsync(translation);
            }
        }

        var reportTypes4 = (await context.ReportDefinitionRepository.GetAllWithNoDutchName()).Data;
        foreach (var rt in reportTypes4)
        {
            var translation = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), rt.NameId);
            if (translation is not null && translation.TextNl is null)
            {
                translation.Entries.Add(new TranslationEntryDO(translation.TextEn ?? translation.TextPl ?? "", LanguageCode.NL_NL));
                await context.TranslationRepository.EditAsync(translation);
            }
        }

        // A single commit saves the edits from all four passes together.
        await context.CommitAsync();
    }
}
