/*
 * One SLA history entry: a status with its CreatedDate, tied back to an IssueSLA by IssueSLAId.
 */
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.DTO.HelpDesk.IssueSLAHistory
{
    public class IssueSLAHistoryDto
    {
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime CreatedDate { get; set; }

        public Guid IssueSLAId { get; set; }
    }
}
