using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands
{
    /// <summary>
    /// DeleteLicenseTypeCommand
    /// </summary>
    public class DeleteLicenseTypeCommand : DeleteCommand
    {
        #region ===== Properties =================================================================
        #endregion ===========================================================================(Properties)
    }
}
