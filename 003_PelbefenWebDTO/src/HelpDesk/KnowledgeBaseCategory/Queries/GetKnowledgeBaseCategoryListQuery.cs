/*
 * List query over categories with optional KnowledgeBaseId and ParentId filters.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBaseCategoryListQuery : BaseListQuery
    {
        public Guid? KnowledgeBaseId { get; set; }

        public Guid? ParentId { get; set; }
    }
}
