/*
 * Rewrites the English, Polish and German titles in the IssueWorkTimeGroupedByPerson type's
 * translation and hides nothing. It follows the same load, match and rewrite steps as the seeder
 * that retitles that type to plain work time. Both seeders write the same entries, so whichever
 * runs later decides the stored text.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeIssueWorkTimeGroupedByPersonInTimeChangeTranslationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        ReportDefinitionType? type = (await context.ReportDefinitionTypeRepository.GetAllAsync(new DataQuery().AddWith("Name")
                                                                                                               .AddWith($"Name.Entries")))
                                     .Data.FirstOrDefault(x => x.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson);

        if (type?.Name == null)
        {
            return;
        }

        Domain.Entities.Translations.Translation? translation = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"),
                type.Name.Key)).Data
         .FirstOrDefault()!;

        // A name key with no stored translation ends the run without any edits.
        if (translation == null)
        {
            return;
        }

        LanguageCode language = context.UserLanguage;

        string en = "Issue work time grouped by person";
        string pl = "Czas pracy pogrupowany po osobach";
        string de = "Geben Sie Arbeitszeiten zeitlich gruppiert";

        // English is the default for every entry; PL_PL and DE_DE entries are then given their own
        // text.
        foreach (var re in translation.Entries)
        {
            re.Text = en;

            if (re.LanguageCode == LanguageCode.PL_PL)
            {
                re.Text = pl;
            }
            else if (re.LanguageCode == LanguageCode.DE_DE)
            {
                re.Text = de;
            }
        }

        // Only the translation is edited and committed; the report type row itself is never passed
        // to a repository here.
        await context.TranslationRepository.EditAsync(translation);
        await context.CommitAsync();
    }
}
