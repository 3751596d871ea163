using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.DataSource.Commands
{
    /// <summary>
    /// DeleteDataSourceSynchronizationConfigCommand
    /// </summary>
    public class DeleteDataSourceSynchronizationConfigCommand : DeleteCommand
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
