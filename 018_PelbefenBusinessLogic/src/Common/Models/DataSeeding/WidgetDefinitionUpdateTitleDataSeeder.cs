/*
 * Retitles existing issue detail panel widget definitions whose parameters select panel type 26
 * and whose title key is WidgetDefinition_IssueRFC. It rewrites their Polish, English and German
 * title entries, then commits.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WidgetDefinitionUpdateTitleDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Title and its Entries are eagerly included so the loop can reach and change them.
            // Parameters is compared as an exact string, so JSON with different spacing or key
            // order will not match.
            var widgetDefinitions = await context.WidgetDefinitionRepository.Entity
                    .Include(x => x.Title).ThenInclude(y => y.Entries)
                    .Where(x => x.Type == "IssueDetailsPanelWidget" &&
                                x.Parameters == "{\"PanelType\":26}" &&
                                x.Title.Key == "WidgetDefinition_IssueRFC")
                    .ToListAsync();

            foreach (WidgetDefinitionEF definition in widgetDefinitions)
            {
                // Entries in any other language keep their text. If no definition matched, the
                // loops do nothing before the commit.
                foreach (var entry in definition.Title.Entries)
                {
                    if (entry.LanguageCode == LanguageCode.PL_PL)
                    {
                        entry.Text = "Opinia/ocena zmiany";
                    }

                    if (entry.LanguageCode == LanguageCode.EN_US)
                    {
                        entry.Text = "Opinion/Assessment on change";
                    }

                    if (entry.LanguageCode == LanguageCode.DE_DE)
                    {
                        entry.Text = "Meinung/Einschätzung zum Wandel";
                    }
                }
            }

            await context.CommitAsync();
        }
    }
}
