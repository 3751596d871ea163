/*
 * Describes an infrastructure element with hardware, network and operating system details, integer
 * Status, State and VirtualizationSource codes, uptime in seconds and a virtual machine count.
 * IsHost and IsCluster are independent flags, so nothing here stops both or neither from being
 * set. Elements form a tree through ParentId and Parent. No constructor assigns Id, so it keeps
 * its default unless it is set.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VInfrastructureElement : BaseModel
{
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

    public int UptimeInSeconds { get; set; }

    public int VirtualMachinesCount { get; set; }

    public int VirtualizationSource { get; set; }

    /// <summary>
    /// Used for uuid; vmware - instanceUuid
    /// </summary>
    public string IdentificationKey { get; set; }

    /// <summary>
    /// A null ParentId means the element has no parent and sits at the top of the tree.
    /// </summary>
    public Guid? ParentId { get; set; }

    public VInfrastructureElement Parent { get; set; }
}
