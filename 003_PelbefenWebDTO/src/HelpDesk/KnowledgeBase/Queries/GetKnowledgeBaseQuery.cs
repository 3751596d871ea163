/*
 * Single knowledge base query; it adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.Queries
{
    public class GetKnowledgeBaseQuery : BaseQuery
    {
    }
}
