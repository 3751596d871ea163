/*
 * Summarises a related issue flatly: status, assignee person and group, and type are already
 * resolved to display strings, alongside due and creation dates, subject and reporter name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueRelatedIssueDto
    {
        public Guid Id { get; set; }

        public String Number { get; set; }

        public String IssueStatusColor { set; get; }
        public String IssueStatusName { set; get; }

        public String IssueAssigneePerson { set; get; }

        public String IssueAssigneeGroup { set; get; }

        public String IssueTypeName { set; get; }
        public String IssueTypeIcon { set; get; }
        public DateTime? DueDate { get; set; }
        public DateTime? CreatedDate { set; get; }
        public String Subject { set; get; }
        public String ReporterName { set; get; }
    }
}
