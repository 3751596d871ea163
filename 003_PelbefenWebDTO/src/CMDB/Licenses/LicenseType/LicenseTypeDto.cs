using Pelbefen.Web.DTO.Common;
using System;
namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType
{
    /// <summary>
    /// LicenseTypeDto
    /// </summary>
    public class LicenseTypeDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Disabled
        /// </summary>
        public bool Disabled { get; set; } = false;
        #endregion ===========================================================================(Properties)
    }
}
