/*
 * Records the current UTC time under the LastIssueAssigneePersonAggregationTime configuration key.
 * It then rewrites the Polish text of the translation that names the SendPortalMessage rule
 * action.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueLastAssigneePersonAggregateTimeAndTyposDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Stored as text in yyyy-MM-dd HH:mm:ss form on a 24-hour clock with no time-zone
            // marker, so the value itself doesn't say it is UTC.
            await context.Configuration.AddOrUpdateConfiguration(ConfigurationKey.LastIssueAssigneePersonAggregationTime, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));

            Guid? translationNameId = await context.RuleActionTypeRepository.GetTranslationNameIdByActionCode((int)Pelbefen.Shared.RuleActionTypeEnum.SendPortalMessage);
            // When the action type has no translation name, the configuration write above still
            // stands but no translation is edited and nothing is committed here.
            if (translationNameId != null)
            {
                // AddWith on Entries asks the query to include the translation's entries, which
                // the loop below walks; only the first returned translation is edited.
                var translation = (await context.TranslationRepository.GetAsync((Guid)translationNameId, new Utilities.DataQueries.DataQuery().AddWith(nameof(Pelbefen.Domain.Entities.Translations.Translation.Entries)))).Data.FirstOrDefault();
                string text = "Wyślij wiadomość w Portalu";
                foreach (TranslationEntryDO tr in translation.Entries)
                {
                    // Only PL_PL entries are overwritten; entries in every other language keep
                    // their text.
                    if (tr.LanguageCode == LanguageCode.PL_PL)
                        tr.Text = text;
                }
                await context.TranslationRepository.EditAsync(translation);
                await context.CommitAsync();
            }
        }
    }
}
