/*
 * Finds the MAC address for an IPv4 address by running the system arp command with "-a" and the
 * address, then reading all of its standard output. The first whitespace-separated token that
 * matches the MAC pattern in RegexHelper is returned, normalised to colon separators in upper
 * case. If no token matches, the result is an empty string.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Pelbefen.Utilities.Others;

namespace Pelbefen.Utilities.NetworkUtilities;

/// <summary>
/// Sends ARP requests and reads ARP response from ARP-Table via shell
/// note: if arp should be disabled: https://superuser.com/questions/1583175/how-to-stop-a-local-computer-from-sending-or-responding-to-arp-probes
/// </summary>
public static class ArpHelper
{
    public static async Task<string> GetMacAddressAsync(IPAddress ipv4Address)
    {
        var p = Process.Start(new ProcessStartInfo("arp", "-a " + ipv4Address)
        {
            CreateNoWindow = true,
            UseShellExecute = false,
            RedirectStandardOutput = true
        });
        var result = await p?.StandardOutput.ReadToEndAsync();
        p?.Close();
        return ParseArpResult(result);
    }

    private static string ParseArpResult(string output)
    {
        var lines = output.Split('\n').Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => Regex.Split(l, "\\s+").Where(i => !string.IsNullOrWhiteSpace(i)));
        foreach (var line in lines.ToList())
            foreach (var item in line)
                if (RegexHelper.IsMacAdreess(item)) return item.Replace('-', ':').ToUpper();
        return "";
    }
}
