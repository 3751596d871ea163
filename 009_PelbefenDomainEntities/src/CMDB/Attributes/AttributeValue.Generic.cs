/*
 * Adds a typed Parent reference to AttributeValue, so subclasses such as AgentAttributeValue point
 * at their owner.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.Attributes;

public class AttributeValue<TParent> : AttributeValue
{
    public TParent Parent { get; set; }
}
