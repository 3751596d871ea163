using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands
{
    /// <summary>
    /// CreateSoftwareProductCommand
    /// </summary>
    public class CreateSoftwareProductCommand : CreateCommand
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
