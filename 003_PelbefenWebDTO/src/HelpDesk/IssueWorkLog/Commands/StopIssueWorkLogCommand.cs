/*
 * Update command that stops a work log. It carries the issue, an optional person, and a
 * non-nullable WorkDate and WorkTime, but no work log type.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands
{
    using Pelbefen.Web.DTO.Common.Commands;
    using System;

    public class StopIssueWorkLogCommand : UpdateCommand
    {
        public Guid? PersonId { get; set; }
        public Guid IssueId { get; set; }
        public DateTime WorkDate { get; set; }
        public int WorkTime { get; set; }
    }
}
