/*
 * List query for the languages of the protocol given by ProtocolId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Protocol.Queries
{
    public class GetProtocolLanguageListQuery : BaseListQuery
    {
        public Guid ProtocolId { get; set; }
    }
}
