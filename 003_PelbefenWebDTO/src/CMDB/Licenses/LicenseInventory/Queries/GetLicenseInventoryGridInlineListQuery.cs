using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries
{
    /// <summary>
    /// GetLicenseInventoryGridInlineListQuery
    /// </summary>
    public class GetLicenseInventoryGridInlineListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
