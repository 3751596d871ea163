/*
 * Retitles the IssueWorkTimeGroupedByPerson report type to plain work time and hides the
 * IssueWorkTime type. The target is found by system code, its translation is loaded through the
 * name's key and every entry is rewritten. The translation edit and the hide are then saved in one
 * commit.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeIssueWorkTimeGroupedByPersonChangeTranslationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Name and Name.Entries are requested through the query; the match by system code then
        // happens in memory over the returned list.
        ReportDefinitionType? type = (await context.ReportDefinitionTypeRepository.GetAllAsync(new DataQuery().AddWith("Name")
                                                                                                               .AddWith($"Name.Entries")))
                                     .Data.FirstOrDefault(x => x.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson);

        // A missing type, or a type without a name, ends the run with nothing changed.
        if (type?.Name == null)
        {
            return;
        }

        Domain.Entities.Translations.Translation translation = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"),
                                                                    type.Name.Key)).Data
                         .FirstOrDefault()!;

        LanguageCode language = context.UserLanguage;

        string en = "Issue work time";
        string pl = "Czas pracy";
        string de = "Arbeitszeit ausstellen";

        // Each entry gets the English text first and is overwritten only for PL_PL or DE_DE. For
        // entries PL_PL, DE_DE and any third code, the results are Polish, German and English.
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

        await context.TranslationRepository.EditAsync(translation);
        await context.ReportDefinitionTypeRepository.HideAsync(SystemReportDefinitionTypeCode.IssueWorkTime);
        await context.CommitAsync();
    }
}
