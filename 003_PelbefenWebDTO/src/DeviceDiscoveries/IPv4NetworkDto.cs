/*
 * Describes an IPv4 network by two addresses and a subnet mask, all kept as strings.
 */
namespace Pelbefen.Web.DTO.DeviceDiscoveries;

public class IPv4NetworkDto
{
    public string IPv4Address1 { get; set; }
    public string IPv4Address2 { get; set; }
    public string SubnetMask { get; set; }
}
