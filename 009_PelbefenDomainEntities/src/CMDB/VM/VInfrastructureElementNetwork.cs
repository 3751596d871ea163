/*
 * Links a VInfrastructureElement to a VNetwork and keeps the VLAN id as a string; Id is not
 * assigned here.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VInfrastructureElementNetwork : BaseModel
{
    public Guid VInfrastructureElementId { get; set; }

    public Guid VNetworkId { get; set; }
    public VNetwork VNetwork { get; set; }

    public string VlanId { get; set; }
}
