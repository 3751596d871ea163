/*
 * Create command for a work log entry on an issue. It carries an optional person, an optional work
 * log type and billing rate multiplier, a start and stop time, the worked time and an optional
 * billable time. GetWorkTimeToBilling settles which time is billed.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class CreateIssueWorkLogCommand : CreateCommand
    {
        public Guid? PersonId { get; set; }

        public Guid IssueId { get; set; }

        public DateTime? WorkDate { get; set; }

        public DateTime? WorkStop { get; set; }

        /// <summary>
        /// Non-nullable, so it always gives GetWorkTimeToBilling something to fall back on; it is 0
        /// when not sent.
        /// </summary>
        public int WorkTime { get; set; }

        public int? WorkTimeToBilling { get; set; }

        public Guid? WorklogTypeId { get; set; }

        public string? Description { get; set; }

        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }

        /// <summary>
        /// Returns WorkTimeToBilling when it has a value, else WorkTime. With WorkTime 90 and
        /// WorkTimeToBilling null it gives 90. With WorkTimeToBilling 0 it gives 0, so an explicit
        /// zero is kept rather than replaced.
        /// </summary>
        public int GetWorkTimeToBilling()
        {

            if (WorkTimeToBilling.HasValue)
            {
                return WorkTimeToBilling.Value;
            }

            return WorkTime;
        }
    }
}
