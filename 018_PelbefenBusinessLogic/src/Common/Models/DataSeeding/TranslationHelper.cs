/*
 * Completes a stored translation's DE, ES, FR, VI and NL entries from seed data without
 * overwriting text that is already there. Each public overload passes the five languages through a
 * private per-language step. That step adds a missing entry or fills an empty one. The translation
 * is sent to EditAsync only when at least one step changed something. Nothing is committed here,
 * so the caller must commit afterwards.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class TranslationHelper
{
    public static async Task UpdateTranslation(DAOContext context, Translation? tr, Guid key,
        List<Translation_EN_PL_DE_ES_FR_VI_NL> translations)
    {
        var add = false;
        if (tr != null)
        {
            // The non-short-circuit | makes every language run even after an earlier one returns
            // true. With ||, a change to DE would skip the other four languages.
            if (UpdateSingleTranslation(LanguageCode.DE_DE, tr, key, translations)
                | UpdateSingleTranslation(LanguageCode.ES_ES, tr, key, translations)
                | UpdateSingleTranslation(LanguageCode.FR_FR, tr, key, translations)
                | UpdateSingleTranslation(LanguageCode.VI_VN, tr, key, translations)
                | UpdateSingleTranslation(LanguageCode.NL_NL, tr, key, translations))
                add = true;

            // A null translation, or one whose five entries already hold text, is left as it is
            // and not passed to EditAsync.
            if (add) await context.TranslationRepository.EditAsync(tr);
        }
    }

    public static async Task UpdateTranslation(DAOContext context, Translation? tr,
        Translation_EN_PL_DE_ES_FR_VI_NL t)
    {
        var add = false;
        if (tr != null)
        {
            if (UpdateSingleTranslation(LanguageCode.DE_DE, tr, t)
                | UpdateSingleTranslation(LanguageCode.ES_ES, tr, t)
                | UpdateSingleTranslation(LanguageCode.FR_FR, tr, t)
                | UpdateSingleTranslation(LanguageCode.VI_VN, tr, t)
                | UpdateSingleTranslation(LanguageCode.NL_NL, tr, t))
                add = true;

            if (add) await context.TranslationRepository.EditAsync(tr);
        }
    }

    private static bool UpdateSingleTranslation(LanguageCode languageCode, Translation? tr, Guid key,
        List<Translation_EN_PL_DE_ES_FR_VI_NL> translations)
    {
        var add = false;
        // For example, if tr has a DE entry "Lager" and no ES entry, DE is kept and an ES entry is
        // appended from the row whose SystemCode equals key; the method returns true for ES. When
        // no row matches, the new or empty entry gets an empty text.
        var translationEntryEN = tr.Entries.FirstOrDefault(x => x.LanguageCode == languageCode);
        if (translationEntryEN == null)
        {
            tr.Entries.Add(new TranslationEntryDO(translations.FirstOrDefault(x => x.SystemCode == key)?.Get(languageCode) ?? "",
                languageCode));
            add = true;
        }
        else if (string.IsNullOrEmpty(translationEntryEN.Text))
        {
            translationEntryEN.Text = translations.FirstOrDefault(x => x.SystemCode == key)?.Get(languageCode) ?? "";
            add = true;
        }

        return add;
    }

    private static bool UpdateSingleTranslation(LanguageCode languageCode, Translation? tr,
        Translation_EN_PL_DE_ES_FR_VI_NL? t)
    {
        var add = false;
        var translationEntryEN = tr.Entries.FirstOrDefault(x => x.LanguageCode == languageCode);
        if (translationEntryEN == null)
        {
            tr.Entries.Add(new TranslationEntryDO(t.Get(languageCode) ?? "",
                languageCode));
            add = true;
        }
        else if (string.IsNullOrEmpty(translationEntryEN.Text))
        {
            translationEntryEN.Text = t?.Get(languageCode) ?? "";
            add = true;
        }

        return add;
    }
}
