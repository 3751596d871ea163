/*
 * Query for one protocol definition, adding no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolDefinitionQuery : BaseQuery
    {
    }
}
