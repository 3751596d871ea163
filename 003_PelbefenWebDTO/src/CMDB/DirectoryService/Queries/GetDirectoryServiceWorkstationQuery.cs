using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.DirectoryService.Queries
{
    /// <summary>
    /// GetDirectoryServiceWorkstationQuery
    /// </summary>
    public class GetDirectoryServiceWorkstationQuery : BaseQuery
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
