using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.License.Queries
{
    /// <summary>
    /// GetLicenseQuery
    /// </summary>
    public class GetLicenseQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
