// Stands in for Nager.Country.Translation.TranslationProvider: a country's name in a language.
// English names come from .NET's region data; in another language the name is the region's name
// under the culture <language>-<code>, which ICU gives in that language; null where no such culture
// can be made, as Nager returns null for a missing translation.
using System.Globalization;

namespace Nager.Country.Translation;

public class TranslationProvider
{
    public string GetCountryTranslatedName(Alpha2Code alpha2Code, LanguageCode languageCode)
    {
        string code = alpha2Code.Value;
        if (string.IsNullOrWhiteSpace(code))
            return null;

        string language = languageCode.ToString().ToLowerInvariant();
        if (languageCode == LanguageCode.En)
        {
            return CountryProvider.Regions()
                .FirstOrDefault(r => string.Equals(r.TwoLetterISORegionName, code, StringComparison.OrdinalIgnoreCase))?.EnglishName;
        }

        try
        {
            var culture = CultureInfo.GetCultureInfo($"{language}-{code.ToUpperInvariant()}");
            if (!string.IsNullOrEmpty(culture.Name))
                return new RegionInfo(culture.Name).NativeName;
        }
        catch (CultureNotFoundException)
        {
        }
        catch (ArgumentException)
        {
        }

        return null;
    }
}
