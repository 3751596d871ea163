using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ScanWindows.Queries
{
    /// <summary>
    /// GetScanWindowsHardwareQuery
    /// </summary>
    public class GetScanWindowsHardwareQuery : BaseQuery
    {

    }
}
