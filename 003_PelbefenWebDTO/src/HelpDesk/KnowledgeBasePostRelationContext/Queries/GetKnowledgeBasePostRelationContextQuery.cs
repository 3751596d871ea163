/*
 * Single relation context query that adds no members to BaseQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelationContext.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBasePostRelationContextQuery : BaseQuery
    {
    }
}
