/*
 * Holds a user's organization-with-type parameters and ties this access level class to the
 * organization-with-type access level type alone.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class OrganizationDataAccessLevel : DataAccessLevel
{
	public OrganizationDataAccessLevel(Guid userId) : base(userId) { }
	public OrganizationWithTypeDataAccessLevelParams TypeAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.OrganizationWithTypeDataAccessLevel];
	}

	/// <summary>
	/// Reports empty only when no type parameters are assigned, without looking inside an assigned
	/// object.
	/// </summary>
	public override bool IsEmpty()
	{
		return TypeAccessLevel is null;
	}
}
