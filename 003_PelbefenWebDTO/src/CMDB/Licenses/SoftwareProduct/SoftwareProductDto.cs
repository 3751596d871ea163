using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct
{
    /// <summary>
    /// SoftwareProductDto
    /// </summary>
    public class SoftwareProductDto : BaseDto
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
        #endregion ===========================================================================(Properties)
    }
}
