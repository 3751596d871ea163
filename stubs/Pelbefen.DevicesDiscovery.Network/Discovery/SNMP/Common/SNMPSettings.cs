// Stands in for Pelbefen.DevicesDiscovery.Network's SNMPSettings.
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums;

namespace Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Common;

/// <summary>
/// How devices are queried over SNMP: port, version and community (v1/v2c) or user and security
/// settings (v3).
/// </summary>
public class SNMPSettings
{
    public int PortNumber { get; set; } = 161;
    public SNMPProtocolVersionEnum ProtocolVersion { get; set; }
    public string ReadCommunity { get; set; } = "public";
    public string UserName { get; set; }
    public string ContextName { get; set; }
    public SNMPAuthenticationProtocolEnum AuthenticationProtocol { get; set; }
    public string AuthenticationPassword { get; set; }
    public SNMPEncryptionTypeEnum EncryptionType { get; set; }
    public string EncryptionPassword { get; set; }
}
