using MediatR;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands
{
    /// <summary>
    /// AssignWindowsCredentialsCommand
    /// </summary>
    public class AssignWindowsCredentialsCommand : IRequest<Object>
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Windows credentials for scan
        /// </summary>
        public Guid WindowsCredentalsId { get; set; }

        /// <summary>
        /// List of selected network host IDs for remote scan
        /// </summary>
        public List<Guid> Ids { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
