using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries
{
    /// <summary>
    /// GetLicenseTypeListQuery
    /// </summary>
    public class GetLicenseTypeListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
