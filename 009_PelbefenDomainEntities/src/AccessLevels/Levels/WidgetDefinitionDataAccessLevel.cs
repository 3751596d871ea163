/*
 * Widget definition access level that adds no parameters to its basic base class and maps to
 * exactly one access level type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Shared;

public class WidgetDefinitionDataAccessLevel : BasicDataAccessLevel
{
	/// <summary>
	/// Passes no user id to the base, unlike the other constructor.
	/// </summary>
	public WidgetDefinitionDataAccessLevel() : base() { }
	public WidgetDefinitionDataAccessLevel(Guid userId) : base(userId) { }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.WidgetDefinitionDataAccessLevel];
	}
}
