/*
 * Holds the minimal fields of an issue for a search hit: key, number, subject, creation date, and
 * the status as flat name, color and key.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueGlobalSearchInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Number { get; set; }
        public string Subject { get; set; }
        public DateTime? CreatedDate { get; set; }
        public String IssueStatusName { get; set; }
        public String IssueStatusColor { get; set; }
        public Guid? IssueStatusId { get; set; }

    }
}
