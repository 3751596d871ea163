using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Queries
{
    /// <summary>
    /// GetSoftwareProductQuery
    /// </summary>
    public class GetSoftwareProductQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
