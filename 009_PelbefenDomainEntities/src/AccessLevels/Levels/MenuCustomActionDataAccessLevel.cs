/*
 * Gives a user's menu custom action access level one optional parameter set and ties the class to
 * a single access level type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class MenuCustomActionDataAccessLevel : DataAccessLevel
{
	public MenuCustomActionDataAccessLevel(Guid userId) : base(userId) { }
	public MenuCustomActionDataAccessLevelParams MenuCustomActionAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel];
	}

	/// <summary>
	/// Empty only while no parameter set is assigned; the contents of an assigned set are not
	/// inspected.
	/// </summary>
	public override bool IsEmpty()
	{
		return MenuCustomActionAccessLevel is null;
	}
}
