using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the reservation list and add permissions that the menu and the reservation screens require under FullAccessToReservations, for the admin role.
/// </summary>
public class AddReservationsMissingPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddReservationsMissingPermissionsDataSeeder() : base(PermissionCode.FullAccessToReservations, true,
		PermissionCode.AccessToPreviewReservationsList, PermissionCode.PossibilityToAddReservation)
	{
	}
}
