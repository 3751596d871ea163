namespace Pelbefen.Utilities.Others;

/// <summary>
/// An object that has an identifier.
/// </summary>
public interface IIdentifiable<T>
{
    T Id { get; }
}
