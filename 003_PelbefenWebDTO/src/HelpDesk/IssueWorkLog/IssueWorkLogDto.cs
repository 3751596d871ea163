/*
 * Full work log record. It pairs each foreign key (person, issue, work log type, billing rate
 * multiplier) with an optional nested DTO, so a caller can read the id alone or the loaded object.
 * It also holds creation time, start and stop times, worked and billable time, and a description.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueWorkLog
{
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier;
    using Pelbefen.Web.DTO.Core.Person;

    using Issue;
    using WorklogTypes;

    public class IssueWorkLogDto : BaseDto
    {
        public Guid Id { get; set; }

        public Guid? PersonId { get; set; }

        public PersonDto? Person { get; set; }


        public Guid IssueId { get; set; }

        public IssueDto? Issue { get; set; }

        public Guid? WorklogTypeId { get; set; }
        /// <summary>
        /// The null-forgiving initializer still assigns null, so the property stays null until set.
        /// </summary>
        public WorkLogTypeDto? WorklogType { get; set; } = null!;

        public Guid? OrganizationContractBillingRateUnitMultiplierId { get; set; }
        public OrganizationContractBillingRateUnitMultiplierDto? OrganizationContractBillingRateUnitMultiplier { get; set; } = null!;

        public DateTime CreatedAt { get; set; }

        public DateTime WorkDate { get; set; }

        /// <summary>
        /// The only nullable time here; CreatedAt and WorkDate always hold a value.
        /// </summary>
        public DateTime? WorkStop { get; set; }

        public int WorkTime { get; set; }

        /// <summary>
        /// Plain int here, whereas the commands accept a nullable value and resolve it through
        /// GetWorkTimeToBilling.
        /// </summary>
        public int WorkTimeToBilling { get; set; }

        public string? Description { get; set; }
    }
}
