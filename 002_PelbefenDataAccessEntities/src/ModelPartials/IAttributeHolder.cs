using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// An entity that carries attribute values of its own closed AttributeValueEF type.
/// </summary>
public interface IAttributeHolder<TParent>
{
    ICollection<AttributeValueEF<TParent>> AttributeValues { get; set; }
}
