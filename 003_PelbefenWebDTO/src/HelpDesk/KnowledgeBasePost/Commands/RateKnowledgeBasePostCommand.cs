/*
 * Rating input for a post. Value and IsLiked are both nullable, so a request may send either, both
 * or neither.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    public class RateKnowledgeBasePostCommand : Command
    {
        public Guid PostId { get; set; }

        public double? Value { get; set; }

        public bool? IsLiked { get; set; }
    }
}
