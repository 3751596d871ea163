/*
 * A named, described template whose content is an existing issue referenced by the required
 * IssueId.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueTemplate : BaseModel
    {
        public String? Name { get; set; }
        public String? Description { get; set; }

        public Guid IssueId { get; set; }
        public Issue? Issue { get; set; }
    }
}
