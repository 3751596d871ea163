/*
 * Records work a person did on an issue: the work date, optional stop time, worked time, billable
 * time, billing-rate multiplier, work log type, description and two external tracker ids. The
 * constructor from a start command creates a new entry with a fresh Id. Assign applies a stop
 * command to an existing entry and keeps its Id. Both set only the issue, person, work time and
 * work date, and leave the remaining fields as they were.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueWorkLog : BaseModel
    {
        public Guid? PersonId { get; set; }
        public Person? Person { get; set; }
        public Guid IssueId { get; set; }
        public Issue? Issue { get; set; }

        /// <summary>
        /// The Time the Work was stored in database
        /// </summary>
        public DateTime CreatedAt { get; set; } 
        
        /// <summary>
        /// The Time the employee worked
        /// </summary>
        public DateTime WorkDate { get; set; }
        /// <summary>
        /// Neither the start constructor nor Assign sets this.
        /// </summary>
        public DateTime? WorkStop { get; set; }
        /// <summary>
        /// Actual time Used/Spent on an Issue
        /// </summary>
        public int WorkTime { get; set; }
        /// <summary>
        /// Kept apart from WorkTime and not derived from it in this class.
        /// </summary>
        public Int32 WorkTimeToBilling { get; set; }

        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
        public OrganizationContractBillingRateUnitMultiplier? OrganizationContractBillingRateUnitMultiplier { get; set; }
        public WorkLogType WorklogType { get; set; }
        public Guid? WorklogTypeId { get; set; }

        public String? RedmineIssueId { get; set; }
        public String? RedmineTimeEntryId { get; set; }
        public String? Description { get; set; }

        public IssueWorkLog() {}

        /// <summary>
        /// CreatedAt is not set here and keeps its default until something assigns it.
        /// </summary>
        public IssueWorkLog(StartIssueWorkLogCommand command) 
        {
            this.Id = Guid.NewGuid();
            this.IssueId = command.IssueId;
            this.PersonId = command.PersonId;
            this.WorkTime = command.WorkTime;
            this.WorkDate = command.WorkDate;
        }

        /// <summary>
        /// Overwrites the same four fields the start constructor set, including IssueId and
        /// PersonId, with the stop command's values.
        /// </summary>
        public void Assign(StopIssueWorkLogCommand command)
        {
            this.IssueId = command.IssueId;
            this.PersonId = command.PersonId;
            this.WorkTime = command.WorkTime;
            this.WorkDate = command.WorkDate;
        }
    }
}
