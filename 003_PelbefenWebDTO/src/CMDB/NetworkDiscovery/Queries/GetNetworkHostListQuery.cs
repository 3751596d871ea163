using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries
{
    /// <summary>
    /// GetNetworkHostListQuery
    /// </summary>
    public class GetNetworkHostListQuery : BaseListQuery
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// NetworkAddress
        /// </summary>
        public string NetworkAddress { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
