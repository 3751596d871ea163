/*
 * Entity Framework entity for one element of a virtual infrastructure. The IsHost and IsCluster
 * flags tell which kind of element it is, and the other fields hold descriptive, network and CPU
 * data. Elements form a tree through a nullable reference to a parent of the same type. Each
 * element owns a collection of resource usage records that point back to it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models.VMOrHost
{
    public class VInfrastructureElementEF : HorizonEntityBase
    {
        public bool IsHost { get; set; }
        public bool IsCluster { get; set; }
        public string Name { get; set; }
        public string? Notes { get; set; }
        public int Status { get; set; }
        public int State { get; set; }
        public string? Vendor { get; set; }
        public string Model { get; set; }
        public string? DNSName { get; set; }
        public string? IPv4Address { get; set; }
        public string? OperatingSystem { get; set; }
        public int CPUMhz { get; set; }
        public string? CPUModel { get; set; }
        public int CPUCoresNumber { get; set; }
        public int UptimeInSeconds { get; set; }
        public int VirtualMachinesCount { get; set; }
        public int VirtualizationSource { get; set; }
        public string IdentificationKey { get; set; }

        /// <summary>
        /// Nullable, so an element can have no parent and sit at the root of the tree.
        /// </summary>
        [ForeignKey(nameof(Parent))]
        public Guid? ParentId { get; set; }
        public VInfrastructureElementEF? Parent { get; set; }
        public ICollection<VInfrastructureElementResourcesUsageEF> VMOrHostResourcesUsageCollection { get; set; }

    }
}
