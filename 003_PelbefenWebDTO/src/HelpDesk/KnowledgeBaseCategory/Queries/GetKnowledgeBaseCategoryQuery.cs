/*
 * Single category query that adds no members to BaseQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBaseCategoryQuery : BaseQuery
    {
    }
}
