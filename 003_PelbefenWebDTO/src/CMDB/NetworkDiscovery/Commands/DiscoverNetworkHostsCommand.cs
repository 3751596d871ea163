using MediatR;
using System;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands
{
    /// <summary>
    /// DiscoverNetworkHostsCommand
    /// </summary>
    public class DiscoverNetworkHostsCommand : IRequest<Object>
    {
        #region ===== Properties =================================================================

        /// <summary>
        /// NetworkDefinitionId
        /// </summary>
        public Guid NetworkDefinitionId { get; set; }

        #endregion ===========================================================================(Properties)
    }
}
