using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Queries
{
    /// <summary>
    /// GetSoftwareProductListQuery
    /// </summary>
    public class GetSoftwareProductListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
