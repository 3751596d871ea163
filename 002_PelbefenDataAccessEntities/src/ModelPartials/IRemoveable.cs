namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// A row removed by a flag.
/// </summary>
public interface IRemoveable
{
    bool Removed { get; set; }
}
