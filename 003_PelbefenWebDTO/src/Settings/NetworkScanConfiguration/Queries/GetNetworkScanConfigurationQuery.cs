/*
 * Query for one network scan configuration; the constructor passes default(Guid) to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries
{
    public class GetNetworkScanConfigurationQuery : BaseQuery
    {
        public GetNetworkScanConfigurationQuery() : base(default(Guid))
        {
        }
    }
}
