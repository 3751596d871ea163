/*
 * Entity Framework entity for one resource usage record of a virtual infrastructure element: CPU
 * in MHz and cores, and memory and storage in megabytes, each as a total and as the amount used.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.VMOrHost
{
    public class VInfrastructureElementResourcesUsageEF : HorizonEntityBase
    {
        public int TotalCPUInMhz { get; set; }
        public int CPUCoresNumber { get; set; }
        public int CPUUsageInMhz { get; set; }
        public int MemorySizeInMegabytes { get; set; }
        public int MemoryUsageInMegabytes { get; set; }
        public int TotalStorageInMegabytes { get; set; }
        public int StorageUsageInMegabytes { get; set; }

        /// <summary>
        /// This key is required, so every usage record belongs to exactly one element and appears
        /// in that element's usage collection.
        /// </summary>
        [ForeignKey(nameof(VInfrastructureElement))]
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElementEF VInfrastructureElement { get; set; }

    }
}
