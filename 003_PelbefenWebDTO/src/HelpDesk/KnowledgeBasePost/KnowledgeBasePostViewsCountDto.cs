/*
 * Wraps a view count as a single integer.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost
{
    public class KnowledgeBasePostViewsCountDto : BaseDto
    {
        /// <summary>
        /// This is the only constructor and it takes the value, so the type has no parameterless
        /// constructor.
        /// </summary>
        public KnowledgeBasePostViewsCountDto(int value)
        {
            Value = value;
        }

        public int Value { get; set; }
    }
}
