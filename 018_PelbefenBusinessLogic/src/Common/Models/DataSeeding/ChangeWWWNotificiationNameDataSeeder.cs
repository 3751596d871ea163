/*
 * Renames the translation behind a rule action type, found by its action code, to portal message
 * texts in English, Polish and German. It exits without any change when no translation id is
 * found.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Zmiana nazwy akcji powiadomienia na portalu
    /// </summary>
    public class ChangeWWWNotificiationNameDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            //Wyszukanie id tłumaczenia z encji RuleActionTypeEF o kodzie odpowiadającym akcji webowego powiadomienia
            var transId = await context.RuleActionTypeRepository.GetTranslationNameIdByActionCode(2);

            if (transId == null)
            {
                return;
            }

            var transl = await context.TranslationRepository.GetAsync(transId.Value, new DataQuery().AddWith("Entries"));

            // Only the first translation loaded is edited; its Entries were included by the query
            // so they can be changed here.
            var trans = transl.Data!.FirstOrDefault();

            string englishText = "Send message in Portal";
            string polishText = "Wyślij wiadomość w Portalu";
            string germanText = "Senden einer Portalnachricht";

            foreach (var entry in trans!.Entries)
            {
                // Every entry gets the English text first and only Polish and German replace it,
                // so an entry in any other language, such as ES_ES, ends up as "Send message in
                // Portal".
                entry.Text = englishText;

                // Zmiana tekstu dla odpowiedniego języka
                if (entry.LanguageCode == LanguageCode.PL_PL)
                {
                    entry.Text = polishText;
                }
                else if (entry.LanguageCode == LanguageCode.DE_DE)
                {
                    entry.Text = germanText;
                }
            }

            await context.TranslationRepository.EditAsync(trans);
            await context.CommitAsync();
        }
    }
}
