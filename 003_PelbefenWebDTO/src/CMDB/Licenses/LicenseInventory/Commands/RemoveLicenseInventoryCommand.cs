using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands
{
    /// <summary>
    /// RemoveLicenseInventoryCommand
    /// </summary>
    public class RemoveLicenseInventoryCommand : DeleteCommand
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
