using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Licenses.License.Commands
{
    /// <summary>
    /// UpdateLicenseCommand
    /// </summary>
    public class UpdateLicenseCommand : UpdateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Name
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string Name { get; set; }

        /// <summary>
        /// LicenseTypeId
        /// </summary>
        public Guid? LicenseTypeId { get; set; }

        /// <summary>
        /// SoftwareProductId
        /// </summary>
        public Guid? SoftwareProductId { get; set; }
        #endregion ===========================================================================(Properties)

    }
}
