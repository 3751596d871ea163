/*
 * Command carrying only the id of the post to favourite.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class FavouriteKnowledgeBasePostCommand : Command
    {
        public Guid PostId { get; set; }
    }
}
