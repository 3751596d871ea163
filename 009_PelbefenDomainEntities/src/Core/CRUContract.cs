using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a CRUContract entity.
/// </summary>
public class CRUContract : BaseModel
{
    /// <summary>
    /// This is the backing field for OxStatus, so the setter can tell when the value actually
    /// changes.
    /// </summary>
    private CRUContractPelbefenStatus oxStatus;

    /// <summary>
    /// Gets or sets the number.
    /// </summary>
    public string Number { get; set; }
    /// <summary>
    /// Gets or sets the agreement id.
    /// </summary>
    public Guid? AgreementId { get; set; }

    /// <summary>
    /// Gets or sets the CRU system number.
    /// </summary>
    public string CRUSystemNumber { get; set; }

    /// <summary>
    /// Gets or sets the date of conclusion.
    /// </summary>
    public DateOnly DateOfConclusion { get; set; }

    /// <summary>
    /// Gets or sets the type of the contract period type.
    /// </summary>
    public CRUContractPeriodType PeriodType { get; set; }

    /// <summary>
    /// Gets or sets the conclusion date start.
    /// </summary>
    public DateOnly? ConclusionDateStart { get; set; }

    /// <summary>
    /// Gets or sets the conclusion date end.
    /// </summary>
    public DateOnly? ConclusionDateEnd { get; set; }

    /// <summary>
    /// Gets or sets the number of period.
    /// </summary>
    public int? PeriodNumber { get; set; }

    /// <summary>
    /// Gets or sets the type of the period unit time.
    /// </summary>
    public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }

    /// <summary>
    /// Gets or sets the JSFP department.
    /// </summary>
    public string JSFPDepartment { get; set; }

    /// <summary>
    /// Gets or sets the subject.
    /// </summary>
    public string Subject { get; set; }

    /// <summary>
    /// Gets or sets the subject confidentiality exclusion legal basis.
    /// </summary>
    public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }

    /// <summary>
    /// Gets or sets the subject confidentiality exclusion legal basis other.
    /// </summary>
    public string SubjectConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// Gets or sets the subject confidentiality exclusion authority.
    /// </summary>
    public string SubjectConfidentialityExclusionAuthority { get; set; }

    /// <summary>
    /// Gets or sets the subject value.
    /// </summary>
    public decimal SubjectValue { get; set; }

    /// <summary>
    /// Gets or sets the subject value confidentiality exclusion legal basis.
    /// </summary>
    public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }

    /// <summary>
    /// Gets or sets the subject value confidentiality exclusion legal basis other.
    /// </summary>
    public string SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// Gets or sets the subject value confidentiality exclusion authority.
    /// </summary>
    public string SubjectValueConfidentialityExclusionAuthority { get; set; }

    /// <summary>
    /// Gets or sets the subject value description.
    /// </summary>
    public string SubjectValueDescription { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether value financed from funds.
    /// </summary>
    public bool IsFinancedFromFunds { get; set; }

    /// <summary>
    /// Gets or sets the status.
    /// </summary>
    public CRUContractStatus Status { get; set; }

    /// <summary>
    /// Gets or sets the end date.
    /// </summary>
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Gets or sets the withdraw reason.
    /// </summary>
    public string WithdrawReason { get; set; }

    /// <summary>
    /// Gets or sets the ox department.
    /// </summary>
    public string OxDepartment { get; set; }

    /// <summary>
    /// Gets or sets the ox location.
    /// </summary>
    public string OxLocation { get; set; }

    /// <summary>
    /// Gets or sets the ox organizational structure.
    /// </summary>
    public OrganizationalStructure OxOrganizationalStructure { get; set; }

    /// <summary>
    /// Gets or sets the ox organizational structure id.
    /// </summary>
    public Guid? OxOrganizationalStructureId { get; set; }

    /// <summary>
    /// Gets or sets the ox status.
    /// </summary>
    public CRUContractPelbefenStatus OxStatus
    {
        get
        {
            return oxStatus;
        }
        set
        {
            // The timestamps are touched only on a real change. Setting the same status again, for
            // example when rehydrating, leaves OxStatusChangeDate and PublishDate as they were.
            if (oxStatus != value)
            {
                oxStatus = value;
                // OxStatusChangeDate is stored in UTC. PublishDate on the next line uses local
                // time, so the two values can differ by the server's offset.
                OxStatusChangeDate = DateTime.UtcNow;
                PublishDate = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Gets or sets the ox status change date.
    /// </summary>
    public DateTime? OxStatusChangeDate { get; set; }

    /// <summary>
    /// Gets or sets the ox ordinal number.
    /// </summary>
    public int? OxOrdinalNumber { get; set; }

    /// <summary>
    /// Gets or sets the publish date.
    /// </summary>
    public DateTime? PublishDate { get; set; }

    /// <summary>
    /// Gets or sets the published by user.
    /// </summary>
    public UserIdentity PublishedByUser { get; set; }

    /// <summary>
    /// Gets or sets the published by user id.
    /// </summary>
    public Guid? PublishedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the removed by user id.
    /// </summary>
    public Guid? RemovedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the removed by user.
    /// </summary>
    public UserIdentity RemovedByUser { get; set; }

    /// <summary>
    /// Gets or sets the removed date.
    /// </summary>
    public DateTime? RemovedDate { get; set; }

    /// <summary>
    /// Gets or sets the created by user id.
    /// </summary>
    public Guid? CreatedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the created by user.
    /// </summary>
    public UserIdentity CreatedByUser { get; set; }

    /// <summary>
    /// Gets or sets the created date.
    /// </summary>
    public DateTime? CreatedDate { get; set; }

    /// <summary>
    /// Gets or sets the updated by user id.
    /// </summary>
    public Guid? UpdatedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the updated by user.
    /// </summary>
    public UserIdentity UpdatedByUser { get; set; }

    /// <summary>
    /// Gets or sets the updated date.
    /// </summary>
    public DateTime? UpdatedDate { get; set; }

    /// <summary>
    /// Returns a shallow copy. Changes, Parties and the navigation objects are shared with the
    /// source, and changing those lists affects both instances.
    /// </summary>
    public CRUContract Copy()
    {
        return this.MemberwiseClone() as CRUContract;
    }
    /// <summary>
    /// Gets or sets the CRU contract changes.
    /// </summary>
    public List<CRUContractChange> Changes { get; set; } = new List<CRUContractChange>();

    /// <summary>
    /// Gets or sets the CRU contract parties.
    /// </summary>
    public List<CRUContractParty> Parties { get; set; } = new List<CRUContractParty>();
}
