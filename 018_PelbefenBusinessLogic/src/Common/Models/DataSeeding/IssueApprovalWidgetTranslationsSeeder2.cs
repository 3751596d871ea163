/*
 * Rewrites the titles of every IssueApprovalListWidget definition with Polish, English and German
 * texts. It loads those widgets with their Title loaded, builds one TranslationDto and applies it
 * to each title before saving. A single commit ends the loop, and any exception is caught and
 * dropped, so this seeder never fails its caller.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueApprovalWidgetTranslationsSeeder2: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            try
            {
                // Title is requested through AddWith because the loop below reads and updates it.
                var widgetList = (await context.WidgetDefinitionRepository.GetAllWithWidgetTypesWithTitlesAsync(new List<string>() { "IssueApprovalListWidget" }, new DataQuery().AddWith(nameof(WidgetDefinition.Title)))).Data;
                // This one DTO is shared by all widgets; only Key and IsSystem change per widget.
                TranslationDto translations = new TranslationDto()
                {
                    Entries = new List<TranslationEntryDto>()
                    {
                        new TranslationEntryDto()
                        {
                           Id = Guid.NewGuid(), LanguageCode = LanguageCode.PL_PL, Text = "Akceptacje"
                        },
                        new TranslationEntryDto()
                        {
                           Id = Guid.NewGuid(), LanguageCode = LanguageCode.EN_US, Text = "Approvals"
                        },
						new TranslationEntryDto()
                        {
                           Id = Guid.NewGuid(), LanguageCode = LanguageCode.DE_DE, Text = "Zulassungen"
                        }
                    }

                };
				foreach (var widgetDef in widgetList)
                {
                    // IsSystem and Key are copied from the widget's current title, so
                    // AssignFromDto keeps that title's identity and swaps only its entries.
                    translations.IsSystem  = widgetDef.Title.IsSystem;
                    translations.Key = widgetDef.Title.Key;
					widgetDef.Title.AssignFromDto(translations);
					await context.WidgetDefinitionRepository.EditAsync(widgetDef);
				}
                // This runs only if every edit succeeded, since an exception jumps straight to the
                // empty catch.
                await context.CommitAsync();
            }
            catch { }
        }
    }
}
