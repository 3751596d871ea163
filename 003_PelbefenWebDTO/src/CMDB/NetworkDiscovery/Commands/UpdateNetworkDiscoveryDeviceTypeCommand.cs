using MediatR;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands
{
    /// <summary>
    /// UpdateNetworkDiscoveryDeviceTypeCommand
    /// </summary>
    public class UpdateNetworkDiscoveryDeviceTypeCommand : IRequest<Object>
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Ids
        /// </summary>
        public List<Guid> Ids { get; set; }

        /// <summary>
        /// DeviceType
        /// </summary>
        public int DeviceType { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
