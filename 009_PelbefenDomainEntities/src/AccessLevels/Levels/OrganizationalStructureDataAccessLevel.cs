/*
 * Holds a user's organizational structure parameters and maps the class to the organizational unit
 * access level type rather than a structure-named one.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class OrganizationalStructureDataAccessLevel : DataAccessLevel
{
	public OrganizationalStructureDataAccessLevel(Guid userId) : base(userId) { }
	public OrganizationalStructureDataAccessLevelParams DataAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.OrganizationalUnitDataAccessLevel];
	}

	/// <summary>
	/// Checks only whether the parameter object is assigned, not what it contains.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.DataAccessLevel is null;
	}
}
