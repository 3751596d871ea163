/*
 * Query for one network definition; the constructor passes default(Guid) to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries
{
    public class GetNetworkDefinitionQuery : BaseQuery
    {
        public GetNetworkDefinitionQuery() : base(default(Guid))
        {
        }
    }
}
