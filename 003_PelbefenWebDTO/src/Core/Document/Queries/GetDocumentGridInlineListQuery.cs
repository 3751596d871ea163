/*
 * List query carrying optional document type and view definition ids for grid rows.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentGridInlineListQuery : BaseListQuery
    {
        public Guid? DocumentTypeId { get; set; }
        public Guid? ViewDefinitionId { get; set; }
    }
}
