/*
 * List query carrying an optional list of document ids for protocols.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentProtocolListQuery : BaseListQuery
    {

        public List<Guid>? DocumentIds { set; get; }
    }
}
