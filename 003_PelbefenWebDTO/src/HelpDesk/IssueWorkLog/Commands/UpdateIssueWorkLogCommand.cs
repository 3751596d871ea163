/*
 * Update command for a work log entry with the same fields as the create command. Its
 * GetWorkTimeToBilling picks the billable time the same way.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Commands
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common.Commands;

    public class UpdateIssueWorkLogCommand : UpdateCommand
    {
        public Guid? PersonId { get; set; }

        public Guid IssueId { get; set; }

        public DateTime? WorkDate { get; set; }

        public DateTime? WorkStop { get; set; }

        public int WorkTime { get; set; }

        public int? WorkTimeToBilling { get; set; }

        public Guid? WorklogTypeId { get; set; }

        public string? Description { get; set; }
        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }

        /// <summary>
        /// Prefers an explicit WorkTimeToBilling, including 0, and falls back to WorkTime only when
        /// it is null. For example, WorkTime 45 with no billing value yields 45.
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
