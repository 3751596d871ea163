using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ScanWindows.Queries
{
    /// <summary>
    /// GetScanWindowsHardwareListQuery
    /// </summary>
    public class GetScanWindowsHardwareListQuery : BaseListQuery
    {
        #region ===== Properties ==================================================================
        /// <summary>
        /// Query by network host
        /// </summary>
        public Guid? NetworkHostId { get; set; }

        /// <summary>
        /// Set in true to GetDates of scans
        /// </summary>
        public bool? GetDates { get; set; }

        /// <summary>
        /// Query by agentId
        /// </summary>
        public Guid? AgentId { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
