/*
 * Sets fixed order indexes for three work-time report types and rewrites the titles of two of
 * them. The order changes go through ChangeOrderIndex first. Next, all report types are loaded
 * with their name entries and the two targets are found by system code. ChangeTranslation then
 * edits their entries in memory, each changed name is passed to the translation repository, and
 * one commit ends the run.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ReportTypeWorkLogsFillMissingOrderIndexDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.ReportDefinitionTypeRepository.ChangeOrderIndex(SystemReportDefinitionTypeCode.IssueWorkTimeGroupedByPerson, 0);
        await context.ReportDefinitionTypeRepository.ChangeOrderIndex(SystemReportDefinitionTypeCode.IssueWorkTimeGrouped, 1);
        await context.ReportDefinitionTypeRepository.ChangeOrderIndex(SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType, 2);

        // Name.Entries must be loaded here, because ChangeTranslation walks those entries.
        var list = (await context.ReportDefinitionTypeRepository.GetAllAsync(new DataQuery().AddWith("Name")
                                                           .AddWith($"Name.Entries"))).Data;

        ReportDefinitionType? type = list
                                     .FirstOrDefault(x => x.SystemCode == SystemReportDefinitionTypeCode.IssueWorkTimeGrouped);

        ReportDefinitionType? workTimeGroupedPerPersonPerWorkType = list
                                                                        .FirstOrDefault(x => x.SystemCode == SystemReportDefinitionTypeCode.WorkTimeGroupedPerPersonPerWorkType);

        ChangeTranslation(context, type, "Work time for user groups",
            "Czas pracy dla grup użytkowników","Arbeitszeit für Benutzergruppe");

        ChangeTranslation(context, workTimeGroupedPerPersonPerWorkType, "Work time by person/type",
            "Czas pracy w podziale na osoby/typ czasu pracy","Arbeitszeit nach Person/Typ");

        // ChangeTranslation only alters objects in memory, so these EditAsync calls pass each
        // retitled name on. The null checks match the ones ChangeTranslation uses to skip missing
        // types.
        if (type?.Name != null)
        {
            await context.TranslationRepository.EditAsync(type.Name);
        }

        if(workTimeGroupedPerPersonPerWorkType?.Name != null)
        {
            await context.TranslationRepository.EditAsync(workTimeGroupedPerPersonPerWorkType.Name);
        }

        await context.CommitAsync();

    }

    /// <summary>
    /// Returns without any change when the type or its name is missing. Otherwise every entry gets
    /// the English text, which is then replaced by the Polish or German text for PL_PL and DE_DE
    /// entries. This method saves nothing itself.
    /// </summary>
    private void ChangeTranslation(DAOContext context, ReportDefinitionType? reportType, string en, string pl, string de)
    {
        if (reportType?.Name == null)
        {
            return;
        }

        LanguageCode language = context.UserLanguage;
        foreach (var re in reportType.Name.Entries)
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
    }
}
