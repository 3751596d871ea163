using Pelbefen.Web.DTO.Common.Queries;


namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey.Queries
{
    /// <summary>
    /// GetLicenseInventoryKeyQuery
    /// </summary>
    public class GetLicenseInventoryKeyQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
