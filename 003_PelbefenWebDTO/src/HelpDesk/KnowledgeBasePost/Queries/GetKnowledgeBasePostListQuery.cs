/*
 * List query for posts with optional filters on issue, category, base, post, parent and search
 * text. It also carries several boolean switches.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetKnowledgeBasePostListQuery: BaseListQuery
    {
        public Guid? AssignedToIssueId { get; set; }

        /// <summary>
        /// This defaults to true, while every other flag here defaults to false when omitted.
        /// </summary>
        public bool WithSubCategoryPosts { get; set; } = true;

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBasePostId { get; set; }

        public bool WithNoCategory { get; set; }

        public string SearchText { get; set; }

        public bool LastCreatedInBase { get; set; }

        public Guid? ParentId { get; set; }

        public bool IncludeParent { get; set; }
    }
}
