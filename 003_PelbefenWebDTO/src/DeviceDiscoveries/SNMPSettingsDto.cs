/*
 * Groups SNMP connection settings: port, protocol version, read community, user and context name,
 * plus authentication and encryption choices with their passwords.
 */
namespace Pelbefen.Web.DTO.DeviceDiscoveries;

public class SNMPSettingsDto
{
    public int PortNumber { get; set; }
    /// <summary>
    /// Version, authentication protocol and encryption type are plain ints, so no enum limits which
    /// values are accepted.
    /// </summary>
    public int ProtocolVersion { get; set; }
    public string ReadCommunity { get; set; }
    public string UserName { get; set; }
    public string ContextName { get; set; }
    public int AuthenticationProtocol { get; set; }
    public string AuthenticationPassword { get; set; }
    public int EncryptionType { get; set; }
    public string EncryptionPassword { get; set; }
}
