/*
 * Records one status change of an IssueSLA at CreatedDate. GetPauseLengthUntil returns until minus
 * CreatedDate for a Paused entry, which is negative if until is earlier, and zero for any other
 * status.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueSLAHistory : BaseModel
    {
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime CreatedDate { get; set; }

        public Guid IssueSLAId { get; set; }

        public TimeSpan GetPauseLengthUntil(DateTime until)
        {
            switch (SLAStatus)
            {
                case IssueSLAStatus.Paused:
                    return until - CreatedDate;
                default:
                    return TimeSpan.Zero;
            }
        }
    }
}
