/*
 * Describes a data store by name and IdentificationKey, with capacity and free space in megabytes
 * and an integer VirtualizationSource; construction assigns a new Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VDataStore : BaseModel
{
    public VDataStore()
    {
        Id = Guid.NewGuid();
    }
    public string Name { get; set; }

    public string IdentificationKey { get; set; }

    public int CapacityInMegabytes { get; set; }

    public int FreeSpaceInMegabytes { get; set; }

    public int VirtualizationSource { get; set; }
}
