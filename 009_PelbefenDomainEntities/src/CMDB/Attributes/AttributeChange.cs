/*
 * Describes one recorded attribute edit: which attribute changed, by definition id or system code,
 * its old and new values, and the kind of change.
 */
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.CMDB.Attributes;

public class AttributeChange
{
    public Guid? AttributeDefinitionId { get; set; }
    public Guid? SystemAttributeCode { get; set; }
    public Guid? ValueId { get; set; }
    public string ValueText { get; set; }
    public Guid? PreviousValueId { get; set; }
    public string PreviousValueText { get; set; }
    public AttributeChangeType ChangeType { get; set; }
}
