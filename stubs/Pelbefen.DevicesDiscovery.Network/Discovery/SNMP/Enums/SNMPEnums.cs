// Stands in for Pelbefen.DevicesDiscovery.Network's SNMP enums (stored as numbers in CredentialSnmp).
namespace Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums;

public enum SNMPProtocolVersionEnum
{
    SNMPVersion1 = 0,
    SNMPVersion2C = 1,
    SNMPVersion3 = 2,
}

public enum SNMPAuthenticationProtocolEnum
{
    None = 0,
    MD5 = 1,
    SHA = 2,
}

public enum SNMPEncryptionTypeEnum
{
    None = 0,
    DES = 1,
    AES = 2,
}
