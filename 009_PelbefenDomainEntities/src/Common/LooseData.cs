/*
 * Stores a Key/Value string pair attached to an OwnerId; construction assigns a new Id.
 */
namespace Pelbefen.Domain.Entities.Common;

public class LooseData : BaseModel
{
    public LooseData()
    {
        Id = Guid.NewGuid();
    }

    public Guid OwnerId { get; set; }

    public string Key { get; set; }

    public string Value { get; set; }
}
