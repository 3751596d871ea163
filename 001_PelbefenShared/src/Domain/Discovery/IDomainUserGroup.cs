namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Group read from a directory; Members holds the members' distinguished names.
/// </summary>
public interface IDomainUserGroup : IDomainObject
{
    string CommonName { get; }
    string[] Members { get; }
    string Description { get; }
}
