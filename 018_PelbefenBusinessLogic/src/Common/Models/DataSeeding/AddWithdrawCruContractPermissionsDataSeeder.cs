/*
 * Configures SimplePermissionDataSeeder to add PossibilityToWithdrawCRUContract under
 * FullAccessToConfigurationItems, with the flag set to true.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddWithdrawCruContractPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddWithdrawCruContractPermissionsDataSeeder() : base(PermissionCode.FullAccessToConfigurationItems, true, PermissionCode.PossibilityToWithdrawCRUContract)
	{
	}
}
