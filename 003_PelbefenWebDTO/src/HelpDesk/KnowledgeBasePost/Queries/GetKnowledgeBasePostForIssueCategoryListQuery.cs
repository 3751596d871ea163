/*
 * List query for posts with optional parent, issue category and search text filters, each null
 * when unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetKnowledgeBasePostForIssueCategoryListQuery : BaseListQuery
    {
        public Guid? ParentId { get; set; }

        public Guid? IssueCategoryId { get; set; }

        public string SearchText { get; set; }
    }
}
