using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// Data one app of a mobile device sent and received over one network type on one day.
/// </summary>
public class MobileDeviceDataTransfer : BaseModel
{
    public MobileDeviceDataTransfer()
    {
        Id = Guid.NewGuid();
    }

    public Guid AgentId { get; set; }
    public Agent Agent { get; set; }
    public Guid? UniqueMobileDeviceAppId { get; set; }
    public string PackageName { get; set; }
    public int NetworkType { get; set; }
    public long BytesSent { get; set; }
    public long BytesReceived { get; set; }
    public DateTime TransferDate { get; set; }
}
