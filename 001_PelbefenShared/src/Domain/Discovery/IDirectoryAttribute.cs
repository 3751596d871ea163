namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Attribute name from a directory schema class.
/// </summary>
public interface IDirectoryAttribute
{
    string Name { get; }
}
