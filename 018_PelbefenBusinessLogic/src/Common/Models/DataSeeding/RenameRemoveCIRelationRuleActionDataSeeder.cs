/*
 * Renames the rule action type with action code 46 in each supported language by rewriting the
 * entries of its name translation. The translation is loaded with its Entries, and each entry for
 * PL, DE, EN or ES gets the fixed text for its language. The whole translation is then saved in
 * one edit and one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RenameRemoveCIRelationRuleActionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A null translation Id means action 46 is not present, and the seeder then changes
            // nothing.
            var translationId = await context.RuleActionTypeRepository.GetTranslationNameIdByActionCode(46);
            //only if seeder for adding 46 value action was executed
            if (translationId.HasValue)
            {
                var translation = (await context.TranslationRepository.GetAsync(translationId.Value, new DataQuery().AddWith("Entries")))
                    .Data.FirstOrDefault();

                var userLanguage = context.UserLanguage;
                string translEn = "Deactivate CI relation";
                string translPl = "Dezaktywuj relacje CI";
                string translDe = "CI-Beziehungen deaktivieren";
                string translEs = "Desactivar las relaciones de CI";
                // Entries in any language other than these four keep their current text.
                foreach (var entry in translation.Entries)
                {
                    if (entry.LanguageCode == LanguageCode.PL_PL)
                        entry.Text = translPl;
                    else if (entry.LanguageCode == LanguageCode.DE_DE)
                        entry.Text = translDe;
                    else if (entry.LanguageCode == LanguageCode.EN_US)
                        entry.Text = translEn;
                    else if (entry.LanguageCode == LanguageCode.ES_ES)
                        entry.Text = translEs;
                }
                await context.TranslationRepository.EditAsync(translation);
                await context.CommitAsync();
            }
        }
    }
}
