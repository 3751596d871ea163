using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries
{
    /// <summary>
    /// GetLicenseInventoryQuery
    /// </summary>
    public class GetLicenseInventoryQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
