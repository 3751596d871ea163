/*
 * Flat list model of a virtual infrastructure element, with identity, hardware and status fields,
 * a string identification key and an optional parent link.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization
{
    /// <summary>
    /// A host, cluster or other element of a virtual infrastructure; ParentId nests elements.
    /// </summary>
    public class VInfrastructureElementDto : BaseDto
    {
        public Guid Id { get; set; }
        public bool IsHost { get; set; }
        public bool IsCluster { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public int Status { get; set; }
        public int State { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        public string DNSName { get; set; }
        public string IPv4Address { get; set; }
        public string OperatingSystem { get; set; }
        public int CPUMhz { get; set; }
        public string CPUModel { get; set; }
        public int CPUCoresNumber { get; set; }
        /// <summary>
        /// Memory and storage totals are nullable here, unlike in the details model, so an unknown
        /// size can stay null instead of holding a number.
        /// </summary>
        public int? MemorySizeInMegabytes { get; set; }
        public int? TotalStorageInMegabytes { get; set; }
        public int UptimeInSeconds { get; set; }
        public int VirtualMachinesCount { get; set; }
        public int VirtualizationSource { get; set; }
        public string IdentificationKey { get; set; }
        /// <summary>
        /// A null ParentId marks an element with no parent in the nesting.
        /// </summary>
        public Guid? ParentId { get; set; }
    }
}
