using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.DataSource.Queries
{
    /// <summary>
    /// GetDataSourceSynchronizationConfigQuery
    /// </summary>
    public class GetDataSourceSynchronizationConfigQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
