/*
 * List query for protocols tied to one FileId Guid.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolByFileIdListQuery : BaseListQuery
    {
        public Guid FileId { get; set; } = default!;
    }
}
