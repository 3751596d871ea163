using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey.Queries
{
    /// <summary>
    /// GetLicenseInventoryKeyListQuery
    /// </summary>
    public class GetLicenseInventoryKeyListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
