/*
 * Formats a 32-bit number as a dotted IPv4 string, most significant byte first; it is the reverse
 * of ParseToUInt32.
 */
using System.Globalization;

namespace Pelbefen.Utilities.NetworkUtilities.Extensions;

public static class UInt32Extensions
{
    public static string ParseToIPv4AddressString(this uint value)
    {
        uint mask = 0xFF000000;

        // Create string variable to store the result
        var strResult = new string[4];

        // Traverse till mask has value
        for (var i = 0; i < 4; i++)
        {
            // Binary and of IP and mask value
            var binary_And = value & mask;

            // Right shift the result
            binary_And = binary_And >> (3 - i) * 8;

            // Right shift the mask value
            mask = mask >> 8;

            // Round i isolates byte i with the mask and shifts it down by (3 - i) * 8, so
            // 0xC0A8010A yields 192, 168, 1 and 10.
            strResult[i] = binary_And.ToString(CultureInfo.InvariantCulture);
        }

        return string.Join(".", strResult);
    }
}
