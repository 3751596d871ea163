using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the service desk configuration entries (user interface general, others general, mobile application) that the configuration screen requires under FullAccessToHelpdeskConfiguration, for the admin role.
/// </summary>
public class AddHelpdeskConfigurationMissingPermissionsDataSeeder : SimplePermissionDataSeeder
{
	public AddHelpdeskConfigurationMissingPermissionsDataSeeder() : base(PermissionCode.FullAccessToHelpdeskConfiguration, true,
		PermissionCode.AccessToHelpdeskConfigurationUserInterfaceGeneral, PermissionCode.AccessToHelpdeskConfigurationOthersGeneral,
		PermissionCode.AccessToHelpdeskConfigurationOthersMobileAplication)
	{
	}
}
