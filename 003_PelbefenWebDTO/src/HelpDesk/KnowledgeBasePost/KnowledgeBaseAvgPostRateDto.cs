/*
 * Rating totals for a post: the number of ratings, their average value, and the like and dislike
 * counts.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBaseAvgPostRateDto : BaseDto
    {
        public int Count { get; set; }

        public double AvgValue { get; set; }

        public int LikeCount { get; set; }

        public int DislikeCount { get; set; }
    }
}
