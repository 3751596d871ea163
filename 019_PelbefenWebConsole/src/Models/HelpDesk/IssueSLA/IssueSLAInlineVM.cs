/*
 * Read-only summary of an issue's SLA for inline display, copied from the DTO, with a three-state
 * expiry flag derived from its timing.
 */
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.IssueSLA;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueSLA
{
    public class IssueSLAInlineVM
    {
        public IssueSLAInlineVM(IssueSLAInlineDto dto)
        {
            Progress = dto.Progress;
            ProgressLimited = dto.ProgressLimited;
            SLAStatus = dto.SLAStatus;
            StopDate = dto.StopDate;
            RemainingTime = dto.RemainingTime;
            ElapsedTimeInSeconds = dto.ElapsedTimeInSeconds;
            DurationInSeconds = dto.DurationInSeconds;
            // While the SLA is not stopped, IsExpired is true once elapsed time passes duration
            // and null before that. After a stop, it is true or false. For example, with duration
            // 3600, elapsed 4000 gives true and elapsed 3000 gives null, or false if StopDate is
            // set.
            IsExpired = !dto.StopDate.HasValue
                ? ((dto.DurationInSeconds - dto.ElapsedTimeInSeconds) >= 0 ? (bool?)null : true)
                : (dto.DurationInSeconds - dto.ElapsedTimeInSeconds) < 0;
        }

        public double Progress { get; set; }
        public double ProgressLimited { get; set; }
        public IssueSLAStatus SLAStatus { get; set; }
        public DateTime? StopDate { get; set; }
        public string? RemainingTime { get; set; }

        public int ElapsedTimeInSeconds { get; set; }
        public int DurationInSeconds { get; set; }
        public bool? IsExpired { get; set; }
    }
}
