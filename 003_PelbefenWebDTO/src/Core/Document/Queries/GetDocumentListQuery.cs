/*
 * List query with seven optional ids: parent document, issue, issue context, asset, person,
 * document type and organization. Each one stays null unless the caller sets it.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentListQuery : BaseListQuery
    {
        public Guid? ParentDocumentId { get; set; }
        public Guid? AssignedToIssueId { get; set; }
        public Guid? AssignedToIssueContextId { get; set; }
        public Guid? AssignedToAssetId { get; set; }
        public Guid? AssignedToPersonId { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public Guid? AssignedToOrganizationId { get; set; }
    }
}
