/*
 * List query for protocols with optional PersonId and AssetId Guids.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolListQuery : BaseListQuery
    {
        public Guid? PersonId { get; set; }
        public Guid? AssetId { get; set; }
    }
}
