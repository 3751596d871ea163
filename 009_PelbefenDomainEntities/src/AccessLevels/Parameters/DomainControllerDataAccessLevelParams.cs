namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to domain controllers.
/// </summary>
public class DomainControllerDataAccessLevelParams: BasicDataAccessLevelParameters
{
}
