using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands
{
    /// <summary>
    /// RemoveSoftwareProductCommand
    /// </summary>
    public class RemoveSoftwareProductCommand : DeleteCommand
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
