namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Directory object synchronized as a configuration item.
/// </summary>
public interface IDomainConfigurationItem : IDomainObject
{
    string Description { get; }
}
