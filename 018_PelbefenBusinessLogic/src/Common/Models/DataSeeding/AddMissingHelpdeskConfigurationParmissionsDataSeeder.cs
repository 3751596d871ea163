/*
 * Configures SimplePermissionDataSeeder with FullAccessToHelpdeskConfiguration in all three code
 * arguments plus a true flag. All seeding behaviour lives in that base class.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddMissingHelpdeskConfigurationParmissionsDataSeeder : SimplePermissionDataSeeder
    {
        public AddMissingHelpdeskConfigurationParmissionsDataSeeder() : base(
            PermissionCode.FullAccessToHelpdeskConfiguration, 
            true,
            PermissionCode.FullAccessToHelpdeskConfiguration,
            PermissionCode.FullAccessToHelpdeskConfiguration)
        {
        }
    }
}
