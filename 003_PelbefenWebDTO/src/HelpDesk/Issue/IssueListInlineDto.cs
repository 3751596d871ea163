/*
 * Holds only an issue's key, number and status color.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueListInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public String Number { get; set; }
        public String IssueStatusColor { get; set; }
    }
}
