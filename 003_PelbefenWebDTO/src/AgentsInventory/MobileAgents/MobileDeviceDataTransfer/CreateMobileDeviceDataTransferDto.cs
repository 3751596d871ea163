/*
 * One transfer record: the bytes sent and received by a package name over a network type given as
 * a plain int code.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceDataTransfer;

public class CreateMobileDeviceDataTransferDto
{
    public long BytesSent { get; set; }
    public long BytesReceived { get; set; }
    public string PackageName { get; set; }
    public int NetworkType { get; set; }
}
