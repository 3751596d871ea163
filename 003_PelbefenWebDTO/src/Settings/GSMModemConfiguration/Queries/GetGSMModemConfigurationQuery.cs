/*
 * Query for one GSM modem configuration; its parameterless constructor passes default(Guid) to
 * BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries
{
    public class GetGSMModemConfigurationQuery : BaseQuery
    {
        public GetGSMModemConfigurationQuery() : base(default(Guid))
        {
        }
    }
}
