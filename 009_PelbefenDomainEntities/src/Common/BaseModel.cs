using Pelbefen.Utilities.Others;

namespace Pelbefen.Domain.Entities.Common;

/// <summary>
/// Base for every entity: a Guid Id plus the DralaDexId tenant value, which is left at the
/// default value unless it is set.
/// </summary>
public abstract class BaseModel : IIdentifiable<Guid>
{
    public Guid Id { get; set; }
    
    public Guid DralaDexId { get; set; }
}
