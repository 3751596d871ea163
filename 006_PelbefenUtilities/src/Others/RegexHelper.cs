/*
 * Checks for a MAC address made of six two-digit hex pairs, each separator a colon or a hyphen,
 * such as 00-1A-2B-3C-4D-5E.
 */
using System.Text.RegularExpressions;

namespace Pelbefen.Utilities.Others;

public static class RegexHelper
{
    private const string MAC_ADDRESS_PATTERN = "^([0-9A-Fa-f]{2}[:-]){5}([0-9A-Fa-f]{2})$";

    public static bool IsMacAdreess(string value)
    {
        return IsMatch(value, MAC_ADDRESS_PATTERN);
    }

    private static bool IsMatch(string value, string pattern)
    {
        return new Regex(pattern).IsMatch(value);
    }
}
