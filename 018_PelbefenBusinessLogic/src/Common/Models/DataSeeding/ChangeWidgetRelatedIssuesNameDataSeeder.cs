/*
 * Retitles the shared translation used by the child issues panel widget to "Related issues" in
 * English and Polish. It loads every IssueDetailsPanelWidget definition, reads each one's JSON
 * parameters and stops at the first whose panel type is ChildIssues.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Zmiana nazwy tytułu widgetu zgłoszeń podrzędnych
    /// </summary>
    public class ChangeWidgetRelatedIssuesNameDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var widgets = await context.WidgetDefinitionRepository.GetAllWithWidgetTypesAsync(["IssueDetailsPanelWidget"], new DataQuery());

            foreach (var widget in widgets.Data!)
            {
                var widgetParameters = JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(widget!.Parameters);

                if (widgetParameters!.PanelType == IssuePanelType.ChildIssues)
                {
                    // The translation is looked up by a fixed key rather than per widget, so one
                    // update is enough. A missing translation ends the loop, and a found one is
                    // saved before returning.
                    var translation = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"), "WidgetDefinition_IssueMiniBlocksListView")).Data!.FirstOrDefault();

                    if (translation == null)
                    {
                        // Wyjście z pętli
                        break;
                    }

                    // Both a Polish and an English entry are expected to exist in the translation.
                    translation!.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL)!.Text = "Powiązane zgłoszenia";
                    translation.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.EN_US)!.Text = "Related issues";

                    await context.TranslationRepository.EditAsync(translation);
                    await context.CommitAsync();

                    return;
                }
            }
        }
    }
}
