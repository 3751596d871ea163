/*
 * List query over relations with optional post, knowledge base, category and attachment filters
 * plus free SearchText.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBasePostRelationListQuery : BaseListQuery
    {
        public Guid? KnowledgeBaseId { get; set; }

        public Guid? KnowledgeBasePostId { get; set; }

        public Guid? KnowledgeBaseCategoryId { get; set; }

        public Guid? FileAttachmentId { get; set; }

        public string? SearchText { get; set; }
    }
}
