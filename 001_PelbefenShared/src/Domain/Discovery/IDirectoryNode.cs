namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Node of a directory tree: an object with its parent and children.
/// </summary>
public interface IDirectoryNode
{
    string DistinguishedName { get; }
    string ParentId { get; }
    bool CanHaveChilds { get; }
    IDomainObject Value { get; }
    IDirectoryNode Parent { get; }
    IEnumerable<IDirectoryNode> Childs { get; }
}
