/*
 * Details read model for a virtual infrastructure element: flat identity and hardware fields,
 * capacity and usage pairs, an optional parent host and cluster, and lists of related networks,
 * datastores, attributes and tags.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Virtualization;

/// <summary>
/// Details page of a host or VM: its data and resource usage (-1 when no usage was recorded), parent host and cluster, networks, datastores, custom attributes and tags.
/// </summary>
public class VInfrastructureElementDetailsDataDto : BaseDto
{
    public Guid Id { get; set; }
    public bool IsHost { get; set; }
    public bool IsCluster { get; set; }
    public string Name { get; set; }
    public string Notes { get; set; }
    /// <summary>
    /// Status and State are plain ints rather than enums, so this type gives their values no names.
    /// </summary>
    public int Status { get; set; }
    public int State { get; set; }
    public string Vendor { get; set; }
    public string Model { get; set; }
    public string DNSName { get; set; }
    public string IPv4Address { get; set; }
    public string OperatingSystem { get; set; }
    public int UptimeInSeconds { get; set; }
    public int VirtualMachinesCount { get; set; }
    public int VirtualizationSource { get; set; }
    /// <summary>
    /// Capacity and usage come in pairs, all as int: CPU in MHz, and memory and storage in
    /// megabytes.
    /// </summary>
    public int TotalCPUInMhz { get; set; }
    public int CPUMhz { get; set; }
    public string CPUModel { get; set; }
    public int CPUCoresNumber { get; set; }
    public int CPUUsageInMhz { get; set; }
    public int MemorySizeInMegabytes { get; set; }
    public int MemoryUsageInMegabytes { get; set; }
    public int TotalStorageInMegabytes { get; set; }
    public int StorageUsageInMegabytes { get; set; }
    /// <summary>
    /// Cluster and Host are nullable, so an element without a parent host or cluster leaves them
    /// null.
    /// </summary>
    public VInfrastructureElementToDisplayDto? Cluster { get; set; }
    public VInfrastructureElementToDisplayDto? Host { get; set; }
    public List<VNetworkToDisplayDto> RelatedNetworks { get; set; }
    public List<VDataStoreToDisplayDto> RelatedDataStores { get; set; }
    public List<VCustomAttributeValueDto> CustomAttributeValues { get; set; }
    public List<VTagValueDto> TagValues { get; set; }
}
