using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands
{
    /// <summary>
    /// AssignLicenseToAssetCommand
    /// </summary>
    public class AssignLicenseToAssetCommand : UpdateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// LicenseInventoryId
        /// </summary>
        public Guid LicenseInventoryId { get; set; }

        /// <summary>
        /// AssetId
        /// </summary>
        public Guid AssetId { get; set; }
        #endregion ===========================================================================(Properties)

    }
}
