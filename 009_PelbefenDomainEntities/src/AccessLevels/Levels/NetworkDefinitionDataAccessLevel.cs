/*
 * Network definition access level that adds no parameters to its basic base class and maps to
 * exactly one access level type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Shared;

public class NetworkDefinitionDataAccessLevel : BasicDataAccessLevel
{
	/// <summary>
	/// Unlike the other constructor, this one passes no user id to the base.
	/// </summary>
	public NetworkDefinitionDataAccessLevel() : base() { }
	public NetworkDefinitionDataAccessLevel(Guid userId) : base(userId) { }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.NetworkDefinitionDataAccessLevel];
	}
}
