/*
 * Holds a user's printout parameters and ties this class to the single printout access level type,
 * with emptiness decided by that property.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class PrintoutDataAccessLevel : DataAccessLevel
{
	public PrintoutDataAccessLevel(Guid userId) : base(userId) { }
	public PrintoutDataAccessLevelParams PrintoutAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.PrintoutDataAccessLevel];
	}

	/// <summary>
	/// An assigned parameter object makes the level non-empty regardless of its contents.
	/// </summary>
	public override bool IsEmpty()
	{
		return PrintoutAccessLevel is null;
	}
}
