/*
 * Maps each LanguageCode to a culture name, a two-letter code, a flag path and a priority. Each
 * mapping is a switch over the same seven values, so a new language needs a case in every switch.
 * The string mappings throw for unlisted values.
 */
namespace Pelbefen.Shared
{
    public static class LanguageCodeExtensions
    {
        /// <summary>
        /// PL_PL yields the neutral name pl with no region, while every other case yields a
        /// language-region name such as de-DE.
        /// </summary>
        public static string GetCultureString(this LanguageCode languageCode)
        {
            return languageCode switch
            {
                LanguageCode.EN_US => "en-US",
                LanguageCode.PL_PL => "pl",
                LanguageCode.DE_DE => "de-DE",
                LanguageCode.ES_ES => "es-ES",
                LanguageCode.FR_FR => "fr-FR",
                LanguageCode.VI_VN => "vi-VN",
                LanguageCode.NL_NL => "nl-NL",
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Returns the uppercase language part of each name, so VI_VN gives VI; LanguageCodeHelper
        /// reads this mapping in reverse.
        /// </summary>
        public static string GetCultureStringShort(this LanguageCode languageCode)
        {
            return languageCode switch
            {
                LanguageCode.EN_US => "EN",
                LanguageCode.PL_PL => "PL",
                LanguageCode.DE_DE => "DE",
                LanguageCode.ES_ES => "ES",
                LanguageCode.FR_FR => "FR",
                LanguageCode.VI_VN => "VI",
                LanguageCode.NL_NL => "NL",
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// Paths are root-relative; EN_US uses the gb flag and VI_VN the vn flag.
        /// </summary>
        public static string GetCultureFlagPath(this LanguageCode languageCode)
        {
            return languageCode switch
            {
                LanguageCode.EN_US => "/lib/flag-icons/flags/4x3/gb.svg",
                LanguageCode.PL_PL => "/lib/flag-icons/flags/4x3/pl.svg",
                LanguageCode.DE_DE => "/lib/flag-icons/flags/4x3/de.svg",
                LanguageCode.ES_ES => "/lib/flag-icons/flags/4x3/es.svg",
                LanguageCode.FR_FR => "/lib/flag-icons/flags/4x3/fr.svg",
                LanguageCode.VI_VN => "/lib/flag-icons/flags/4x3/vn.svg",
                LanguageCode.NL_NL => "/lib/flag-icons/flags/4x3/nl.svg",
                _ => throw new NotImplementedException(),
            };
        }

        /// <summary>
        /// PL_PL ranks highest at 7 and NL_NL lowest at 1; an unlisted value also gets 1, tying
        /// with NL_NL, instead of throwing.
        /// </summary>
        public static int GetPriority(this LanguageCode languageCode)
        {
            return languageCode switch
            {
                LanguageCode.EN_US => 6,
                LanguageCode.PL_PL => 7,
                LanguageCode.DE_DE => 5,
                LanguageCode.ES_ES => 4,
                LanguageCode.FR_FR => 3,
                LanguageCode.VI_VN => 2,
                LanguageCode.NL_NL => 1,
                _ => 1,
            };
        }

        /// <summary>
        /// Returns text in the selected language or falls back to EN-US.
        /// </summary>
        public static string GetLocalized(this LanguageCode lang, Dictionary<LanguageCode, string> values)
        {
            // An entry that is present wins even if it is empty; with lang FR_FR and only EN_US
            // "Hello", the result is "Hello", and with neither key the result is empty.
            return values.TryGetValue(lang, out var localized)
                ? localized
            : values.GetValueOrDefault(LanguageCode.EN_US) ?? string.Empty;
        }
    }
}
