/*
 * Holds one seed text per supported language, identified by a key or a system code, and returns
 * the text for a given language code.
 */
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class Translation_EN_PL_DE_ES_FR_VI_NL
{
    public Translation_EN_PL_DE_ES_FR_VI_NL()
    {
    }

    /// <summary>
    /// This constructor sets Key but leaves SystemCode at its default, so TranslationHelper's
    /// system-code lookup needs SystemCode set separately.
    /// </summary>
    public Translation_EN_PL_DE_ES_FR_VI_NL(string key, string en, string pl, string de, string es, string fr,
        string vi, string nl)
    {
        Key = key;
        EN = en;
        PL = pl;
        DE = de;
        ES = es;
        FR = fr;
        VI = vi;
        NL = nl;
    }

    public string Key { get; set; }
    public Guid SystemCode { get; set; }
    public string Name { get; set; }
    public string EN { get; set; }
    public string PL { get; set; }
    public string DE { get; set; }
    public string ES { get; set; }
    public string FR { get; set; }
    public string VI { get; set; }
    public string NL { get; set; }


    /// <summary>
    /// A language code outside the seven listed gives an empty string; a listed one returns its
    /// property, which may be null if it was never set.
    /// </summary>
    public string? Get(LanguageCode languageCode)
    {
        return languageCode switch
        {
            LanguageCode.EN_US => EN,
            LanguageCode.PL_PL => PL,
            LanguageCode.DE_DE => DE,
            LanguageCode.ES_ES => ES,
            LanguageCode.FR_FR => FR,
            LanguageCode.VI_VN => VI,
            LanguageCode.NL_NL => NL,
            _ => ""
        };
    }
}
