/*
 * Command carrying only the id of the post whose view count is raised.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class IncrementKnowledgebasePostViewsCountCommand : Command
    {
        public Guid PostId { get; set; }
    }
}
