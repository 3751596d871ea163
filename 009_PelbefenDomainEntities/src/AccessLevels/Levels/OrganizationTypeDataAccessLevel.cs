/*
 * Holds a user's organization type parameters and ties this class to the single organization type
 * access level type, with emptiness judged by that one property.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class OrganizationTypeDataAccessLevel : DataAccessLevel
{
	public OrganizationTypeDataAccessLevel(Guid userId) : base(userId) { }
	public OrganizationTypeDataAccessLevelParams OrganizationTypeAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.OrganizationTypeDataAccessLevel];
	}

	/// <summary>
	/// A non-null parameter object counts as not empty even if its own fields are unset.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.OrganizationTypeAccessLevel is null;
	}
}
