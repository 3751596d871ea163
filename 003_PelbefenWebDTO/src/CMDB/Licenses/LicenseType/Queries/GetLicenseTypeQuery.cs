using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries
{
    /// <summary>
    /// GetLicenseTypeQuery
    /// </summary>
    public class GetLicenseTypeQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
