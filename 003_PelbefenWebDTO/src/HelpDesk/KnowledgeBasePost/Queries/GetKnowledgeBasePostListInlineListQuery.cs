/*
 * List query narrowed by optional base and category ids, for an inline list of posts.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetKnowledgeBasePostListInlineListQuery: BaseListQuery
    {
        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }
    }
}
