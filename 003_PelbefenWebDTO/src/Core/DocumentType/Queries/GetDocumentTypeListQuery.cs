/*
 * List query for document types with an optional system code id.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.DocumentType.Queries
{
    public class GetDocumentTypeListQuery : BaseListQuery
    {
        public Guid? SystemCode { get; set; }
    }
}
