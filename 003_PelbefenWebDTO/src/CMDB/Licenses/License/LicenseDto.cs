using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.License
{
    /// <summary>
    /// LicenseDto
    /// </summary>
    public class LicenseDto : BaseDto
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// LicenseTypeId
        /// </summary>
        public Guid? LicenseTypeId { get; set; }

        /// <summary>
        /// LicenseType
        /// </summary>
        public LicenseTypeDto LicenseType { get; set; }

        /// <summary>
        /// SoftwareProductId
        /// </summary>
        public Guid? SoftwareProductId { get; set; }

        /// <summary>
        /// SoftwareProduct
        /// </summary>
        public SoftwareProductDto SoftwareProduct { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
