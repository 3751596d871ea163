// Stands in for Pelbefen.DevicesDiscovery.Network's SNMPDeviceDiscovering: SNMP v1/v2c GET of the system group over UDP.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Pelbefen.DevicesDiscovery.Network.Discovery.Data;
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;

/// <summary>
/// Reads sysDescr, sysName and sysLocation of one device. Only community-based SNMP (v1, v2c) is
/// spoken; for v3 settings, or when the device does not answer in time, the result is null.
/// </summary>
public class SNMPDeviceDiscovering
{
    private const string SysDescr = "1.3.6.1.2.1.1.1.0";
    private const string SysName = "1.3.6.1.2.1.1.5.0";
    private const string SysLocation = "1.3.6.1.2.1.1.6.0";

    private readonly IPAddress address;
    private readonly SNMPSettings settings;

    public SNMPDeviceDiscovering(IPAddress address, SNMPSettings settings)
    {
        this.address = address;
        this.settings = settings ?? new SNMPSettings();
    }

    public int TimeoutMs { get; set; } = 1500;

    public async Task<IDeviceData?> DiscoverAsync()
    {
        var values = await GetAsync(SysDescr, SysName, SysLocation);
        if (values == null)
            return null;

        return new SNMPDeviceSystemInfo
        {
            Description = values.GetValueOrDefault(SysDescr),
            Name = values.GetValueOrDefault(SysName),
            Location = values.GetValueOrDefault(SysLocation)
        };
    }

    /// <summary>
    /// The string values of the given OIDs, or null when the device gives no SNMP answer.
    /// </summary>
    public async Task<Dictionary<string, string>?> GetAsync(params string[] oids)
    {
        if (settings.ProtocolVersion == SNMPProtocolVersionEnum.SNMPVersion3 || address == null)
            return null;

        int requestId = Random.Shared.Next(1, int.MaxValue);
        byte[] request = BuildGetRequest(settings.ProtocolVersion == SNMPProtocolVersionEnum.SNMPVersion1 ? 0 : 1,
            settings.ReadCommunity ?? "public", requestId, oids);

        using var udp = new UdpClient(address.AddressFamily);
        using var cts = new CancellationTokenSource(TimeoutMs);
        try
        {
            await udp.SendAsync(request, new IPEndPoint(address, settings.PortNumber > 0 ? settings.PortNumber : 161), cts.Token);
            while (true)
            {
                UdpReceiveResult answer = await udp.ReceiveAsync(cts.Token);
                var parsed = ParseResponse(answer.Buffer, requestId);
                if (parsed != null)
                    return parsed;
            }
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (SocketException)
        {
            return null;
        }
    }

    private static byte[] BuildGetRequest(int version, string community, int requestId, string[] oids)
    {
        var varBinds = new List<byte>();
        foreach (string oid in oids)
            varBinds.AddRange(Tlv(0x30, Tlv(0x06, EncodeOid(oid)).Concat(new byte[] { 0x05, 0x00 }).ToArray()));

        byte[] pdu = Tlv(0xA0, Integer(requestId).Concat(Integer(0)).Concat(Integer(0)).Concat(Tlv(0x30, varBinds.ToArray())).ToArray());
        return Tlv(0x30, Integer(version).Concat(Tlv(0x04, Encoding.ASCII.GetBytes(community))).Concat(pdu).ToArray());
    }

    private static Dictionary<string, string>? ParseResponse(byte[] data, int requestId)
    {
        try
        {
            int pos = 0;
            var message = Read(data, ref pos);
            if (message.Tag != 0x30)
                return null;
            int inner = 0;
            Read(message.Value, ref inner); // version
            Read(message.Value, ref inner); // community
            var pdu = Read(message.Value, ref inner);
            if (pdu.Tag != 0xA2)
                return null;

            int p = 0;
            var id = Read(pdu.Value, ref p);
            if (ToInt(id.Value) != requestId)
                return null;
            Read(pdu.Value, ref p); // error status
            Read(pdu.Value, ref p); // error index
            var list = Read(pdu.Value, ref p);

            var result = new Dictionary<string, string>();
            int l = 0;
            while (l < list.Value.Length)
            {
                var varBind = Read(list.Value, ref l);
                int v = 0;
                var oid = Read(varBind.Value, ref v);
                var value = Read(varBind.Value, ref v);
                if (value.Tag == 0x04)
                    result[DecodeOid(oid.Value)] = Encoding.UTF8.GetString(value.Value).TrimEnd('\0');
                else if (value.Tag == 0x02)
                    result[DecodeOid(oid.Value)] = ToInt(value.Value).ToString();
            }

            return result;
        }
        catch (IndexOutOfRangeException)
        {
            return null;
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    private static (byte Tag, byte[] Value) Read(byte[] data, ref int pos)
    {
        byte tag = data[pos++];
        int length = data[pos++];
        if ((length & 0x80) != 0)
        {
            int bytes = length & 0x7F;
            length = 0;
            for (int i = 0; i < bytes; i++)
                length = (length << 8) | data[pos++];
        }

        byte[] value = data.AsSpan(pos, length).ToArray();
        pos += length;
        return (tag, value);
    }

    private static byte[] Tlv(byte tag, byte[] value)
    {
        var result = new List<byte> { tag };
        if (value.Length < 0x80)
        {
            result.Add((byte)value.Length);
        }
        else
        {
            var len = new List<byte>();
            for (int l = value.Length; l > 0; l >>= 8)
                len.Insert(0, (byte)(l & 0xFF));
            result.Add((byte)(0x80 | len.Count));
            result.AddRange(len);
        }

        result.AddRange(value);
        return result.ToArray();
    }

    private static byte[] Integer(int value)
    {
        var bytes = new List<byte>();
        do
        {
            bytes.Insert(0, (byte)(value & 0xFF));
            value >>= 8;
        }
        while (value != 0 && value != -1);
        if (value == 0 && (bytes[0] & 0x80) != 0)
            bytes.Insert(0, 0);
        return Tlv(0x02, bytes.ToArray());
    }

    private static int ToInt(byte[] value)
    {
        int result = (value.Length > 0 && (value[0] & 0x80) != 0) ? -1 : 0;
        foreach (byte b in value)
            result = (result << 8) | b;
        return result;
    }

    private static byte[] EncodeOid(string oid)
    {
        int[] parts = oid.Split('.').Select(int.Parse).ToArray();
        var bytes = new List<byte> { (byte)(40 * parts[0] + parts[1]) };
        foreach (int part in parts.Skip(2))
        {
            var encoded = new List<byte> { (byte)(part & 0x7F) };
            for (int rest = part >> 7; rest > 0; rest >>= 7)
                encoded.Insert(0, (byte)(0x80 | (rest & 0x7F)));
            bytes.AddRange(encoded);
        }

        return bytes.ToArray();
    }

    private static string DecodeOid(byte[] value)
    {
        var parts = new List<int> { value[0] / 40, value[0] % 40 };
        int current = 0;
        foreach (byte b in value.Skip(1))
        {
            current = (current << 7) | (b & 0x7F);
            if ((b & 0x80) == 0)
            {
                parts.Add(current);
                current = 0;
            }
        }

        return string.Join(".", parts);
    }
}
