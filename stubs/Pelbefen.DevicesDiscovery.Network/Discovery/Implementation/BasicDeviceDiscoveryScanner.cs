// Stands in for Pelbefen.DevicesDiscovery.Network's BasicDeviceDiscoveryScanner: a ping sweep run from this process.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;
using Pelbefen.DevicesDiscovery.Network.Discovery.Interfaces;
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;
using Pelbefen.Shared.Network;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.Implementation;

/// <summary>
/// Pings every address of the network (up to 64 at a time); for each answering address it reads
/// the reverse DNS name, the MAC address from the system ARP table (/proc/net/arp), whether SNMP
/// answers with the given settings, and whether the WMI endpoint mapper (TCP 135) is open. The
/// device type is guessed from those answers and the printer ports (9100, 631, 515).
/// </summary>
public class BasicDeviceDiscoveryScanner : IDeviceDiscoveryScanner
{
    private const int Parallelism = 64;
    private const int PingTimeoutMs = 1000;
    private const int TcpTimeoutMs = 700;

    private readonly IPv4Network network;
    private readonly NetworkCredentials credentials;
    private readonly IServiceProvider serviceProvider;

    public BasicDeviceDiscoveryScanner(IPv4Network network, NetworkCredentials credentials, IServiceProvider serviceProvider)
    {
        this.network = network;
        this.credentials = credentials ?? new NetworkCredentials();
        this.serviceProvider = serviceProvider;
    }

    public List<IDeviceData> Scan() => ScanAsync().GetAwaiter().GetResult();

    public async Task<List<IDeviceData>> ScanAsync()
    {
        var found = new List<DeviceBasicData>();
        using var gate = new SemaphoreSlim(Parallelism);
        var tasks = network.GetAddresses().Select(async address =>
        {
            await gate.WaitAsync();
            try
            {
                var device = await ProbeAsync(address);
                if (device != null)
                {
                    lock (found)
                        found.Add(device);
                }
            }
            finally
            {
                gate.Release();
            }
        }).ToList();
        await Task.WhenAll(tasks);

        Dictionary<string, string> arp = ReadArpTable();
        foreach (var device in found)
        {
            if (device.IPv4Address != null && arp.TryGetValue(device.IPv4Address.ToString(), out var mac))
                device.MacAddress = mac;
        }

        return found.OrderBy(x => x.IPv4Address?.GetAddressBytes(), ByteArrayComparer.Instance).Cast<IDeviceData>().ToList();
    }

    private async Task<DeviceBasicData?> ProbeAsync(IPAddress address)
    {
        long? replyTime = null;
        try
        {
            using var ping = new Ping();
            PingReply reply = await ping.SendPingAsync(address, PingTimeoutMs);
            if (reply.Status == IPStatus.Success)
                replyTime = reply.RoundtripTime;
        }
        catch (PingException)
        {
        }

        bool wmi = await IsPortOpenAsync(address, 135);
        if (replyTime == null && !wmi)
            return null;

        var device = new DeviceBasicData
        {
            IPv4Address = address,
            ReplyToPingTimeMs = replyTime.HasValue ? (int)replyTime.Value : null,
            WMIEnabled = wmi,
            DNSName = await GetHostNameAsync(address)
        };

        if (credentials.SNMPSettings != null)
            device.SNMPEnabled = await new SNMPDeviceDiscovering(address, credentials.SNMPSettings).DiscoverAsync() != null;

        bool printer = await IsPortOpenAsync(address, 9100) || await IsPortOpenAsync(address, 631) || await IsPortOpenAsync(address, 515);
        if (printer)
        {
            device.DeviceType = DeviceType.Printer;
            device.DeviceTypeRecognitionMethod = DeviceTypeRecognitionMethod.OpenTCPPorts;
            device.DeviceTypeConfidencePercent = 70;
        }
        else if (wmi)
        {
            device.DeviceType = DeviceType.Workstation;
            device.DeviceTypeRecognitionMethod = DeviceTypeRecognitionMethod.OpenTCPPorts;
            device.DeviceTypeConfidencePercent = 50;
        }
        else if (device.SNMPEnabled)
        {
            device.DeviceType = DeviceType.NetworkDevice;
            device.DeviceTypeRecognitionMethod = DeviceTypeRecognitionMethod.SNMP;
            device.DeviceTypeConfidencePercent = 50;
        }

        return device;
    }

    private static async Task<string?> GetHostNameAsync(IPAddress address)
    {
        try
        {
            // The resolver blocks its thread until it answers (seconds where no DNS server is
            // reachable); a thread of its own keeps abandoned lookups off the thread pool.
            var lookup = Task.Factory.StartNew(() => Dns.GetHostEntry(address), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            if (await Task.WhenAny(lookup, Task.Delay(2000)) == lookup)
            {
                string name = lookup.Result.HostName;
                return name == address.ToString() ? null : name;
            }
        }
        catch (SocketException)
        {
        }
        catch (AggregateException)
        {
        }

        return null;
    }

    private static async Task<bool> IsPortOpenAsync(IPAddress address, int port)
    {
        using var client = new TcpClient(address.AddressFamily);
        using var cts = new CancellationTokenSource(TcpTimeoutMs);
        try
        {
            await client.ConnectAsync(address, port, cts.Token);
            return client.Connected;
        }
        catch (OperationCanceledException)
        {
            return false;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    /// <summary>
    /// IP address to MAC address (upper case, colon separated) from the kernel ARP table; empty
    /// where the system has none (not Linux).
    /// </summary>
    private static Dictionary<string, string> ReadArpTable()
    {
        var result = new Dictionary<string, string>();
        const string path = "/proc/net/arp";
        if (!File.Exists(path))
            return result;

        foreach (string line in File.ReadLines(path).Skip(1))
        {
            string[] columns = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (columns.Length >= 4 && columns[3] != "00:00:00:00:00:00")
                result[columns[0]] = columns[3].ToUpperInvariant();
        }

        return result;
    }

    private sealed class ByteArrayComparer : IComparer<byte[]?>
    {
        public static readonly ByteArrayComparer Instance = new();

        public int Compare(byte[]? x, byte[]? y)
        {
            if (x == null || y == null)
                return (x == null).CompareTo(y == null);
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                int c = x[i].CompareTo(y[i]);
                if (c != 0)
                    return c;
            }

            return x.Length.CompareTo(y.Length);
        }
    }
}
