/*
 * Queued access entry for an issue and a user, both optional, with an IssueAccessQueueStatus, a
 * required CreatedDate and an ExecutedDate that stays null until set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueUserAccessQueue : BaseModel
    {
        public Guid? IssueId { get; set; }
        public Issue? Issue { get; set; }
        public Guid? UserId { get; set; }
        public Person? User { get; set; }
        public  IssueAccessQueueStatus Status { get; set; }
        public  DateTime  CreatedDate { get; set; }
        public DateTime? ExecutedDate { get; set; }

    }
}
