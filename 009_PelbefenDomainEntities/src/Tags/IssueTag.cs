/*
 * Joins an issue Id to a tag, holding the Tag object only.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Tags
{
    public class IssueTag : BaseModel
    {
        public Guid IssueId { get; set; }

        public Guid TagId { get; set; }

        public Tag Tag { get; set; }
    }
}
