/*
 * List query for mini-block data with optional issue, person and asset ids, each null unless set.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Document.Queries
{
    public class GetDocumentMiniBlockDataListQuery : BaseListQuery
    {
        public Guid? AssignedToIssueId { get; set; }
        public Guid? AssignedToPersonId { get; set; }
        public Guid? AssignedToAssetId { get; set; }
    }
}
