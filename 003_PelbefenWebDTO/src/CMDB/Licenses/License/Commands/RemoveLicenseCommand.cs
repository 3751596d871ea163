using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Licenses.License.Commands
{
    /// <summary>
    /// RemoveLicenseCommand
    /// </summary>
    public class RemoveLicenseCommand : DeleteCommand
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
