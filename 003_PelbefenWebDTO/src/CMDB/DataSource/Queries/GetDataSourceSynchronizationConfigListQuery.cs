using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.DataSource.Queries
{
    /// <summary>
    /// GetDataSourceSynchronizationConfigListQuery
    /// </summary>
    public class GetDataSourceSynchronizationConfigListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
