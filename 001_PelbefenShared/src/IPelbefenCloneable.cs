namespace Pelbefen.Shared;

/// <summary>
/// Marks a view model whose records can be cloned: the grid shows its clone button only for data
/// types that implement this interface.
/// </summary>
public interface IPelbefenCloneable
{
}
