using MediatR;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Commands
{
    /// <summary>
    /// AssignSNMPCredentialsCommand
    /// </summary>
    public class AssignSNMPCredentialsCommand : IRequest<Object>
    {
        #region ===== Properties =================================================================
        /// <summary>
        /// Local credentials for snmp
        /// </summary>
        public Guid SnmpCredentalsId { get; set; }

        /// <summary>
        /// List of selected network host IDs for remote scan
        /// </summary>
        public List<Guid> Ids { get; set; }
        #endregion ===========================================================================(Properties)
    }
}
