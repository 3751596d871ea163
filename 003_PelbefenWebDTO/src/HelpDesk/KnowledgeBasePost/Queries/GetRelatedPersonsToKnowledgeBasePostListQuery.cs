/*
 * List query for the people tied to one post, with an optional context system code.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetRelatedPersonsToKnowledgeBasePostListQuery: BaseListQuery
    {
        public Guid PostId { get; set; }

        public Guid? ContextSystemCode { get; set; }
    }
}
