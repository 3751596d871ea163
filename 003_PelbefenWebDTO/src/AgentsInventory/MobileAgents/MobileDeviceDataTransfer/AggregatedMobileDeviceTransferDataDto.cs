/*
 * Totals of bytes sent and received, kept apart for mobile and Wi-Fi networks; long counters hold
 * totals far past int's roughly 2 GB ceiling.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;

public class AggregatedMobileDeviceTransferDataDto
{
    public long MobileBytesSent { get; set; }
    public long MobileBytesReceived { get; set; }

    public long WiFiBytesSent { get; set; }
    public long WiFiBytesReceived { get; set; }
}
