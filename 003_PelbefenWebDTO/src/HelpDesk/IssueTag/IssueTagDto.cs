/*
 * Join row tying one issue to one tag. Tag holds the TagDto and is null until filled.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTag
{
    public class IssueTagDto : BaseDto
    {
        public Guid IssueId { get; set; }
        public Guid TagId { get; set; }

        public TagDto Tag { get; set; } = null!;
    }
}
