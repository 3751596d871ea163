/*
 * Resolves a name or address with Dns.GetHostEntryAsync and returns the entry's host name. Any
 * exception during resolution is caught and yields an empty string.
 */
using System.Net;
using System.Threading.Tasks;

namespace Pelbefen.Utilities.NetworkUtilities;

public static class DnsResolver
{
    public static async Task<string?> GetDnsHostNameAsync(string nameOrAddress)
    {
        var result = string.Empty;

        try
        {
            var dnsEntry = await Dns.GetHostEntryAsync(nameOrAddress);
            result = dnsEntry.HostName;
        }
        catch
        {
            return string.Empty;
        }

        return result;
    }
}
