using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds the CRUContractEdit action-execution permissions under CRUContractEdit, which must
    /// already exist.
    /// </summary>
    public class AddCruContractEditPermissionsForActionsDataSeeder : SimplePermissionDataSeeder
    {
        /// <summary>
        /// The second argument is passed as true; the base class decides what it does.
        /// </summary>
        public AddCruContractEditPermissionsForActionsDataSeeder() : base(PermissionCode.CRUContractEdit, true,
            PermissionCode.CRUContractEdit_Actions_Execute_Publish, 
            PermissionCode.CRUContractEdit_Actions_Execute_Update,
            PermissionCode.CRUContractEdit_Actions_Execute_Delete,
            PermissionCode.CRUContractEdit_Actions_Execute_SaveAsDraft,
            PermissionCode.CRUContractEdit_Actions_Execute_SendToAccept) {}
    }
}
