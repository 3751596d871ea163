/*
 * Describes a device behind a VDataStore, linked by VDataStoreId, with a display name, capacity in
 * megabytes and a Uuid string; construction assigns a new Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VDataStoreDeviceBacking : BaseModel
{
    public VDataStoreDeviceBacking()
    {
        Id = Guid.NewGuid();
    }

    public string DeviceDisplayName { get; set; }

    public int CapacityInMegabytes { get; set; }

    public string Uuid { get; set; }

    public Guid VDataStoreId { get; set; }
}
