namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Computer account read from a directory.
/// </summary>
public interface IDomainWorkstation : IDomainObject
{
}
