using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands
{
    /// <summary>
    /// CreateLicenseTypeCommand
    /// </summary>
    public class CreateLicenseTypeCommand : CreateCommand
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// Name
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string Name { get; set; }

        /// <summary>
        /// Disabled
        /// </summary>
        public bool Disabled { get; set; }

        #endregion ===========================================================================(Properties)

    }
}
