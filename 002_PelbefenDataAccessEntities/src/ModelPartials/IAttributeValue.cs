using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// A typed attribute value: DataType chooses which value column GetValue reads.
/// </summary>
public interface IAttributeValue
{
    AttributeDataType DataType { get; set; }
    Guid DefinitionId { get; set; }
    object GetValue();
}
