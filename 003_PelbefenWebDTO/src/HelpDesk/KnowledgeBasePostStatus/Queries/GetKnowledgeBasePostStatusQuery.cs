/*
 * Single post status query that adds no members to BaseQuery.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries
{
    using Pelbefen.Web.DTO.Common.Queries;

    public class GetKnowledgeBasePostStatusQuery : BaseQuery
    {
    }
}
