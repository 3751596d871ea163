using MediatR;
using System;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries
{
    /// <summary>
    /// GetLicenseInventoryNameByIdQuery
    /// </summary>
    public class GetLicenseInventoryNameByIdQuery : IRequest<string>
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// LicenseInventoryId
        /// </summary>
        public Guid LicenseInventoryId { get; set; }
        #endregion ===========================================================================(Properties)

    }
}
