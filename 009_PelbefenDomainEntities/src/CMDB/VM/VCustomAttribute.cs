/*
 * Defines a named custom attribute with an integer DataType, an optional integer ObjectType and an
 * IdentificationKey; construction assigns a fresh random Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.CMDB.VM;

public class VCustomAttribute : BaseModel
{
    public VCustomAttribute()
    {
        Id = Guid.NewGuid();
    }

    public string Name { get; set; }

    public int DataType { get; set; }

    public int? ObjectType { get; set; }

    public string IdentificationKey { get; set; }
}
