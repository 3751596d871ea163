/*
 * Work log access level with three optional parameter sets, one per listed type, where emptiness
 * consults each set's own IsEmpty instead of only null checks.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class WorkLogDataAccessLevel : DataAccessLevel
{
	public WorkLogDataAccessLevel(Guid userId) : base(userId) { }
	public WorkLogDataAccessLevelParams WorkLogWithAuthorDataAccess { get; set; }
	public WorkLogWithAuthorInUserGroupDataAccessLevelParams WorkLogWithAuthorInUserGroupDataAccess { get; set; }
	public WorkLogWithAuthorOrganizationalUnitDataAccessLevelParams WorkLogWithAuthorOrganizationalUnitDataAccess { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		return [DataAccessLevelType.WorkLogDataAccessLevel, DataAccessLevelType.WorkLogWithAuthorUserGroupDataAccessLevel, DataAccessLevelType.WorkLogWithAuthorOrganizationalUnitDataAccessLevel];
	}

	public override bool IsEmpty()
	{
		// Each slot counts as empty when null or when its IsEmpty returns true, and the level is
		// empty only if all three are; for example, null author and user group sets plus a
		// non-empty organizational unit set give false.
		return (this.WorkLogWithAuthorDataAccess?.IsEmpty() ?? true) && (this.WorkLogWithAuthorInUserGroupDataAccess?.IsEmpty() ?? true) && (this.WorkLogWithAuthorOrganizationalUnitDataAccess?.IsEmpty() ?? true);
	}
}
