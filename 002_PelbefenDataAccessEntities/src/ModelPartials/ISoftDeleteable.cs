namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// A row that is marked as removed instead of being deleted.
/// </summary>
public interface ISoftDeleteable
{
    DateTime? RemovedDate { get; set; }
    Guid? RemovedById { get; set; }
}
