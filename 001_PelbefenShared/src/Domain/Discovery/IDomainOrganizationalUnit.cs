namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Organizational unit read from a directory.
/// </summary>
public interface IDomainOrganizationalUnit : IDomainObject
{
}
