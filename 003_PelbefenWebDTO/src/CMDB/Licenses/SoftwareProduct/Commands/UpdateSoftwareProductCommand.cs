using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands
{
    /// <summary>
    /// UpdateSoftwareProductCommand
    /// </summary>
    public class UpdateSoftwareProductCommand : UpdateCommand
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Name
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string Name { get; set; }
        #endregion ===========================================================================(Properties)

    }
}
