namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// A row whose change counts as a change of its issue: saving it gives that issue a new Stamp.
/// </summary>
public interface IIssueUpdatingComponent
{
    /// <summary>The issue the row belongs to, or null when it has none.</summary>
    Guid? GetIssueId();
}
