/*
 * Single relation query that adds an optional KnowledgeBasePostId to BaseQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBasePostRelationQuery : BaseQuery
    {
        public Guid? KnowledgeBasePostId { get; set; }
    }
}
