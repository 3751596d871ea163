/*
 * List query carrying an optional document type id for inline lists.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentListInlineListQuery : BaseListQuery
    {
        public Guid? DocumentTypeId { get; set; }
    }
}
