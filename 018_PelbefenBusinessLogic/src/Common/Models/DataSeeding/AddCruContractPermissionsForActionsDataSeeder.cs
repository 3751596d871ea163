/*
 * Sets up SimplePermissionDataSeeder with FullAccessToCRUContracts first, the flag true, and three
 * CRU contract permission codes. The base class does all the work.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddCruContractPermissionsForActionsDataSeeder : SimplePermissionDataSeeder
    {
        public AddCruContractPermissionsForActionsDataSeeder() : base(PermissionCode.FullAccessToCRUContracts, true,
            PermissionCode.PossibilityToPublishCRUContract, 
            PermissionCode.FullAccessToCRUContracts,
            PermissionCode.FullAccessToCRUContracts) {}
    }
}
