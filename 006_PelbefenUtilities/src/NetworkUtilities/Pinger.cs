/*
 * Sends one ping with System.Net.NetworkInformation.Ping and reduces the reply to a success flag
 * and a round-trip time in milliseconds. A PingException while sending leaves the reply null. That
 * case, and any status other than Success, is reported as failure with TimeMs set to -1.
 */
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Pelbefen.Utilities.NetworkUtilities;

public class Pinger
{
    public static async Task<PingResult> GetPingResultAsync(string nameOrAddress)
    {
        var result = new PingResult();
        var reply = await PingHostAsync(nameOrAddress);

        if (reply != null && reply.Status == IPStatus.Success)
        {
            result.IsSuccess = true;
            result.TimeMs = (int)reply.RoundtripTime;
        }
        else
        {
            result.IsSuccess = false;
            result.TimeMs = -1;
        }

        return result;
    }

    private static async Task<PingReply?> PingHostAsync(string nameOrAddress)
    {
        PingReply? result = null;

        try
        {
            var ping = new Ping();
            result = await ping.SendPingAsync(nameOrAddress);
        }
        catch (PingException)
        {
            // Only PingException is caught here; any other exception from SendPingAsync reaches
            // the caller.
            return result;
        }

        return result;
    }

    public class PingResult
    {
        public bool IsSuccess { get; set; }

        public int TimeMs { get; set; }
    }
}
