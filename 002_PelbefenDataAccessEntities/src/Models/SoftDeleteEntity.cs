using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// A BasicEntity that is marked as removed (RemovedDate, RemovedById) instead of being deleted.
/// </summary>
public abstract class SoftDeleteEntity : BasicEntity, ISoftDeleteable
{
    public DateTime? RemovedDate { get; set; }

    public Guid? RemovedById { get; set; }
}
