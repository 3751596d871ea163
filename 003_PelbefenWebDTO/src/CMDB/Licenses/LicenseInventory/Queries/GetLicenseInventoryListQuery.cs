using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries
{
    /// <summary>
    /// GetLicenseInventoryListQuery
    /// </summary>
    public class GetLicenseInventoryListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
