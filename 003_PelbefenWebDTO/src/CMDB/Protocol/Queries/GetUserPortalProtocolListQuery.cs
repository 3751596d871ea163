/*
 * List query for user portal protocols, adding no fields to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetUserPortalProtocolListQuery : BaseListQuery
    {
    }
}
