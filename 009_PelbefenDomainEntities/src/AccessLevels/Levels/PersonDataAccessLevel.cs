/*
 * Person access level with two optional parameter sets, one per access level type it returns, plus
 * lists of the user's organizations and organizational structures.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class PersonDataAccessLevel : DataAccessLevel
{
	/// <summary>
	/// Both lists start empty, so callers can add to them without a null check.
	/// </summary>
	public List<Guid> UserOrganizations { get; set; } = [];
	public List<Guid> UserOrganizationalStructures { get; set; } = [];
	public PersonDataAccessLevel(Guid userId) : base(userId) { }
	public PersonWithOrganizationDataAccessLevelParams OrganizationAccessLevel { get; set; }
	public PersonWithOrganizationalUnitAccessLevelParams OrganizationalUnitAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.PersonWithOrganizationDataAccessLevel, DataAccessLevelType.PersonWithOrganizationalUnitDataAccessLevel];
	}

	/// <summary>
	/// Non-empty as soon as either parameter set is assigned; the two Guid lists play no part, so
	/// filled lists with both sets null still count as empty.
	/// </summary>
	public override bool IsEmpty()
	{
		return this.OrganizationAccessLevel is null && this.OrganizationalUnitAccessLevel is null;
	}
}
