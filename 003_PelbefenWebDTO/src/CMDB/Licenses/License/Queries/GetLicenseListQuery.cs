using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.License.Queries
{
    /// <summary>
    /// GetLicenseListQuery
    /// </summary>
    public class GetLicenseListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
