namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Params describing access to widgets for dashbords.
/// </summary>
public class WidgetDefinitionDataAccessLevelParams : BasicDataAccessLevelParameters
{
}
