/*
 * Report access level with three optional parameter sets, matched by the three access level types
 * listed in the same order as the properties.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Levels;

using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;

public class ReportDataAccessLevel : DataAccessLevel
{
	public ReportDataAccessLevel(Guid userId) : base(userId) { }
	public ReportDataAccessLevelParams ReportAccesslevel { get; set; }
	public ReportWithAuthorOrganizationalUnitDataAccessLevelParams ReportWithAuthorOrganizationalUnitDataAccessLevel { get; set; }
	public ReportWithUserDataAccessLevelParams ReportWithUserDataAccessLevel { get; set; }
	public static List<DataAccessLevelType> GetAccessLevelTypes()
	{
		// Order is plain report, author's organizational unit, then user, mirroring the property
		// declarations.
		return [DataAccessLevelType.ReportsDataAccessLevel, DataAccessLevelType.ReportWithAuthorOrganizationalUnitDataAccessLevel, DataAccessLevelType.ReportWithUserDataAccessLevel];
	}

	/// <summary>
	/// Any one assigned set makes the level non-empty; the check is null-only, so an assigned but
	/// blank set still counts as content.
	/// </summary>
	public override bool IsEmpty()
	{
		return ReportAccesslevel is null && ReportWithAuthorOrganizationalUnitDataAccessLevel is null && ReportWithUserDataAccessLevel is null;
	}
}
