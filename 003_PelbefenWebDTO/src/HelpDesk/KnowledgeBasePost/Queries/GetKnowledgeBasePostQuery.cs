/*
 * Single post query; it adds nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetKnowledgeBasePostQuery : BaseQuery
    {
    }
}
