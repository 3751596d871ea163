// Stands in for Nager.Country.Translation.LanguageCode: the languages a country name is translated to.
namespace Nager.Country.Translation;

public enum LanguageCode
{
    En,
    Pl,
    De,
    Es,
    Fr,
    Vi,
    Nl,
}
