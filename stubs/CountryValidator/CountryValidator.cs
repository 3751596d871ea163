// Stand-in for the CountryValidator package (namespace CountryValidation): checks the format of a
// VAT number for its country, and the check digit of a Polish NIP.
using System.Text.RegularExpressions;

namespace CountryValidation;

public enum Country
{
    AT, BE, BG, CH, CY, CZ, DE, DK, EE, EL, ES, FI, FR, GB, GR, HR, HU, IE, IT, LT, LU, LV, MT, NL, NO, PL, PT, RO, SE, SI, SK
}

public class ValidationResult
{
    public ValidationResult(bool isValid) => IsValid = isValid;

    public bool IsValid { get; }
}

public class CountryValidator
{
    private static readonly Dictionary<Country, string> VatPatterns = new()
    {
        [Country.AT] = @"U\d{8}", [Country.BE] = @"[01]\d{9}", [Country.BG] = @"\d{9,10}", [Country.CH] = @"E\d{9}(MWST|TVA|IVA)?",
        [Country.CY] = @"\d{8}[A-Z]", [Country.CZ] = @"\d{8,10}", [Country.DE] = @"\d{9}", [Country.DK] = @"\d{8}", [Country.EE] = @"\d{9}",
        [Country.EL] = @"\d{9}", [Country.GR] = @"\d{9}", [Country.ES] = @"[A-Z0-9]\d{7}[A-Z0-9]", [Country.FI] = @"\d{8}",
        [Country.FR] = @"[A-HJ-NP-Z0-9]{2}\d{9}", [Country.GB] = @"(\d{9}|\d{12}|GD\d{3}|HA\d{3})", [Country.HR] = @"\d{11}",
        [Country.HU] = @"\d{8}", [Country.IE] = @"\d[A-Z0-9+*]\d{5}[A-Z]{1,2}", [Country.IT] = @"\d{11}", [Country.LT] = @"(\d{9}|\d{12})",
        [Country.LU] = @"\d{8}", [Country.LV] = @"\d{11}", [Country.MT] = @"\d{8}", [Country.NL] = @"\d{9}B\d{2}", [Country.NO] = @"\d{9}(MVA)?",
        [Country.PL] = @"\d{10}", [Country.PT] = @"\d{9}", [Country.RO] = @"\d{2,10}", [Country.SE] = @"\d{12}", [Country.SI] = @"\d{8}",
        [Country.SK] = @"\d{10}",
    };

    public ValidationResult ValidateVAT(string vatNumber, Country country)
    {
        var number = Regex.Replace(vatNumber ?? string.Empty, @"[\s.\-]", string.Empty).ToUpperInvariant();
        if (number.StartsWith(country.ToString()))
            number = number.Substring(2);
        if (!Regex.IsMatch(number, "^(" + VatPatterns[country] + ")$"))
            return new ValidationResult(false);
        // Only a Polish number gets a check-digit test in this stub, and every other country
        // passes on its pattern alone, whereas the CountryValidator package also checks other
        // countries' check digits.
        return new ValidationResult(country != Country.PL || PolishNipChecksumMatches(number));
    }

    private static bool PolishNipChecksumMatches(string nip)
    {
        int[] weights = [6, 5, 7, 2, 3, 4, 5, 6, 7];
        var sum = weights.Select((w, i) => w * (nip[i] - '0')).Sum();
        return sum % 11 == nip[9] - '0';
    }
}
