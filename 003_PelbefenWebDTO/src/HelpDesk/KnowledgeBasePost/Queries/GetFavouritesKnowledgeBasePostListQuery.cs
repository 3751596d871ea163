/*
 * List query for favourite posts; it adds no filters to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetFavouritesKnowledgeBasePostListQuery: BaseListQuery
    {
    }
}
