/*
 * User group access level with two optional parameter sets, one for direct user group rules and
 * one for groups drawn from organizational units, each matching a listed type.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class UserGroupDataAccessLevel : DataAccessLevel
{
	public UserGroupDataAccessLevel(Guid userId) : base(userId) { }
	public UserGroupDataAccessLevelParams UserGroupAccessLevel { get; set; }
	public UserGroupFromOrganizationalUnitDataAccessLevelParams UserGroupFromOrganizationalUnitAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.UserGroupDataAccessLevel, DataAccessLevelType.UserGroupFromOrganizationalUnitDataAccessLevel];
	}

	/// <summary>
	/// Empty only when both sets are null; assigning either one makes it non-empty, and their
	/// contents are not checked.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.UserGroupAccessLevel is null && this.UserGroupFromOrganizationalUnitAccessLevel is null;
	}
}
