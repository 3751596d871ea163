/*
 * Holds one VInfrastructureElement's CPU, memory and storage totals and usage, with CPU in MHz and
 * memory and storage in megabytes. A usage share is the used value over its total; for example,
 * CPUUsageInMhz 1200 against TotalCPUInMhz 4800 gives 25%.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VInfrastructureElementResourcesUsage : BaseModel
{
    public int TotalCPUInMhz { get; set; }

    public int CPUCoresNumber { get; set; }

    public int CPUUsageInMhz { get; set; }

    public int MemorySizeInMegabytes { get; set; }

    public int MemoryUsageInMegabytes { get; set; }

    public int TotalStorageInMegabytes { get; set; }

    public int StorageUsageInMegabytes { get; set; }

    public Guid VInfrastructureElementId { get; set; }
    public VInfrastructureElement VInfrastructureElement { get; set; }
}
