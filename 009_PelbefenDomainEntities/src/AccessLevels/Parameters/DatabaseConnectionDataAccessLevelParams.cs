namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to database connections.
/// </summary>
public class DatabaseConnectionDataAccessLevelParams : BasicDataAccessLevelParameters
{
}
