using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands
{
    /// <summary>
    /// AssignLicenseToPersonCommand
    /// </summary>
    public class AssignLicenseToPersonCommand : UpdateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// LicenseInventoryId
        /// </summary>
        public Guid LicenseInventoryId { get; set; }

        /// <summary>
        /// PersonId
        /// </summary>
        public Guid PersonId { get; set; }
        #endregion ===========================================================================(Properties)

    }
}
