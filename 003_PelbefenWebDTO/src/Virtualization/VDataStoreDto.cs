using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// A datastore of a virtualization source with the devices backing it.
/// </summary>
public class VDataStoreDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string IdentificationKey { get; set; }
    public int CapacityInMegabytes { get; set; }
    public int FreeSpaceInMegabytes { get; set; }
    public int VirtualizationSource { get; set; }
    public List<DataStoreDeviceBackingDto>? DeviceBacking { get; set; }
}
