/*
 * List query for document history entries, with an optional document id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentHistory.Queries
{
    public class GetDocumentHistoryListQuery : BaseListQuery
    {
        public Guid? DocumentId { get; set; }
    }
}
