// Stands in for Nager.Country.CountryProvider: the countries known to .NET's region data (ICU),
// one per two-letter ISO 3166 code, ordered by code.
using System.Globalization;

namespace Nager.Country;

public class CountryProvider
{
    /// <summary>
    /// Only the two-letter code and an English name are kept here, while the library's country data
    /// also carries three-letter and numeric codes, official names and translations.
    /// </summary>
    private sealed record CountryInfo(Alpha2Code Alpha2Code, string CommonName) : ICountryInfo;

    private static readonly Lazy<IReadOnlyList<ICountryInfo>> countries = new(Load);

    public IEnumerable<ICountryInfo> GetCountries() => countries.Value;

    public ICountryInfo GetCountry(string alpha2Code)
    {
        if (string.IsNullOrWhiteSpace(alpha2Code))
            return null;
        return countries.Value.FirstOrDefault(x => string.Equals(x.Alpha2Code.Value, alpha2Code.Trim(), StringComparison.OrdinalIgnoreCase));
    }

    public ICountryInfo GetCountry(Alpha2Code alpha2Code) => GetCountry(alpha2Code.Value);

    internal static IEnumerable<RegionInfo> Regions()
    {
        foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
        {
            RegionInfo region;
            try
            {
                region = new RegionInfo(culture.Name);
            }
            catch (ArgumentException)
            {
                continue;
            }
            yield return region;
        }
    }

    private static IReadOnlyList<ICountryInfo> Load()
    {
        return Regions()
            .Where(r => r.TwoLetterISORegionName.Length == 2 && char.IsLetter(r.TwoLetterISORegionName[0]) && char.IsLetter(r.TwoLetterISORegionName[1]))
            .GroupBy(r => r.TwoLetterISORegionName.ToUpperInvariant())
            .Select(g => (ICountryInfo)new CountryInfo(new Alpha2Code(g.Key), g.First().EnglishName))
            .OrderBy(x => x.Alpha2Code.Value, StringComparer.Ordinal)
            .ToList();
    }
}
