/*
 * Template as returned to clients, with its source Issue null until filled.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.IssueTemplate
{
    public class IssueTemplateDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }

        public Guid IssueId { get; set; }
        public IssueDto Issue { get; set; } = null!;
    }
}
