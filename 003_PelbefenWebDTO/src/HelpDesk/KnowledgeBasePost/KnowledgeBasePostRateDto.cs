/*
 * Rating of a post with both parts nullable, mirroring Value and IsLiked in
 * RateKnowledgeBasePostCommand.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostRateDto : BaseDto
    {
        public double? RateValue { get; set; }
        public bool? IsLiked { get; set; }
    }
}
