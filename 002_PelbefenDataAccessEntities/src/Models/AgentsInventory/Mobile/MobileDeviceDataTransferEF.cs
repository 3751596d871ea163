using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;

namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;

/// <summary>
/// Bytes one app of a mobile agent sent and received over one network type.
/// </summary>
public class MobileDeviceDataTransferEF : HorizonEntityBase
{
    public Guid AgentId { get; set; }
    public AgentEF Agent { get; set; }

    public Guid? UniqueMobileDeviceAppId { get; set; }
    public UniqueMobileDeviceAppEF? UniqueMobileDeviceApp { get; set; }

    public string? PackageName { get; set; }
    public int NetworkType { get; set; }
    public long BytesSent { get; set; }
    public long BytesReceived { get; set; }
    public DateTime TransferDate { get; set; }
}
