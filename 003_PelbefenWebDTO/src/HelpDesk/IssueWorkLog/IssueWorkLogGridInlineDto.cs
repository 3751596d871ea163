/*
 * Flattened work log row for a grid. Next to the entry's own fields it carries text copied from
 * the issue (number, subject, channel, category and its full path) and the reporter's
 * organization, structure, location, department, company and cost center. Formatted configuration
 * items complete the row. Everything but Id is nullable, so a row may be partly filled and a grid
 * shows it without loading nested DTOs.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog
{
    using Pelbefen.Web.DTO.Common;

    public class IssueWorkLogGridInlineDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid? PersonId { get; set; }

        public Guid? IssueId { get; set; }

        public string? FullName { get; set; }

        public string? IssueNumber { get; set; }

        public string? IssueSubject { get; set; }

        public string? CommunicationChannel { get; set; }

        public string? IssueCategory { get; set; }

        public string? IssueCategoryFullPath { get; set; }

        /// <summary>
        /// CreatedAt, CreatedDate and ClosedDate are three separate properties, and nothing here
        /// ties their values together.
        /// </summary>
        public DateTime? CreatedAt { get; set; }

        public DateTime? WorkDate { get; set; }

        public int? WorkTime { get; set; }
        public int? WorkTimeToBilling { get; set; }

        public string? Description { get; set; }

        public Guid? WorklogTypeId { get; set; }

        public DateTime? CreatedDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public string? ReporterOrganization { get; set; }
        public string? ReporterOrganizationalStructure { get; set; }
        public string? ReporterLocationStructure { get; set; }
        public string? ReporterLocation { get; set; }
        public string? ReporterDepartment { get; set; }
        public string? ReporterCompany { get; set; }
        public string? ReporterCostCenter { get; set; }
        public string? ConfigurationItemsFormatted { get; set; }
        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
    }
}
