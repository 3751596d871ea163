/*
 * Holds basic data about one discovered device: DNS name, IPv4 and MAC address, interface vendor
 * and four protocol-enabled flags.
 */
namespace Pelbefen.Web.DTO.DeviceDiscoveries;

public class DeviceBasicDataDto
{
    public string DnsName { get; set; }
    public string IPv4Address { get; set; }
    public string MacAddress { get; set; }
    public string NetworkInterfaceVendor { get; set; }
    public bool SNMPEnabled { get; set; }
    public bool WMIEnabled { get; set; }
    public bool SSHEnabled { get; set; }
    public bool TelnetEnabled { get; set; }
    /// <summary>
    /// Nullable, so a missing ping time can be told apart from a reply of 0 ms.
    /// </summary>
    public int? ReplyToPingTimeMs { get; set; }
}
