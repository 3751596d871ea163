/*
 * Sets up the shared SimplePermissionDataSeeder base with FullAccessToCRUContracts first, the flag
 * true, and five CRU contract permission codes. All of the seeding work is done by the base class.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddCruContractEditPermissionsForActionsDataSeeder : SimplePermissionDataSeeder
    {
        public AddCruContractEditPermissionsForActionsDataSeeder() : base(PermissionCode.FullAccessToCRUContracts, true,
            PermissionCode.PossibilityToPublishCRUContract, 
            PermissionCode.FullAccessToCRUContracts,
            PermissionCode.PossibilityToRemoveCRUContract,
            PermissionCode.PossibilityToEditDraftCRUContract,
            PermissionCode.FullAccessToCRUContracts) {}
    }
}
