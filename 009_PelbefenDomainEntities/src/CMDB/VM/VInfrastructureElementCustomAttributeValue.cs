/*
 * Stores one string Value of a VCustomAttribute for one VInfrastructureElement, joined by their
 * Guid ids; construction assigns a new Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VInfrastructureElementCustomAttributeValue : BaseModel
{
    public VInfrastructureElementCustomAttributeValue()
    {
        Id = Guid.NewGuid();
    }

    public Guid VInfrastructureElementId { get; set; }

    public Guid VCustomAttributeId { get; set; }

    public string Value { get; set; }
}
