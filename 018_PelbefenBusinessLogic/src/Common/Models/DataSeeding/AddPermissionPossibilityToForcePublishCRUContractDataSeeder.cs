/*
 * Configures SimplePermissionDataSeeder to add PossibilityToForcePublishCRUContract under
 * FullAccessToConfigurationItems, with the flag set to true.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddPermissionPossibilityToForcePublishCRUContractDataSeeder : SimplePermissionDataSeeder
{
	public AddPermissionPossibilityToForcePublishCRUContractDataSeeder() : base(PermissionCode.FullAccessToConfigurationItems, true, PermissionCode.PossibilityToForcePublishCRUContract)
	{
	}
}
