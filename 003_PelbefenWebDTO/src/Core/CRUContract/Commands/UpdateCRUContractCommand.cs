/*
 * Carries edited contract data for an update. It has the same contract fields as the create
 * command and implements the same ICRUContractCommand interface. It has no internal status or
 * status-date values and no internal department, location or organizational structure fields, so
 * an update request never carries them.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

public class UpdateCRUContractCommand : UpdateCommand, ICRUContractCommand
{
    public string? Number { get; set; }

    public bool WithoutContractNumber { get; set; }

    public DateOnly DateOfConclusion { get; set; }

    public bool IsIndefinitePeriod { get; set; }

    public int? PeriodNumber { get; set; }

    public CRUContractPeriodType PeriodType { get; set; }

    public DateOnly? ConclusionDateStart { get; set; }

    public DateOnly? ConclusionDateEnd { get; set; }

    /// <summary>
    /// Not nullable here, unlike on CRUContractDto, so an unset value binds as the enum's default.
    /// </summary>
    public CRUContractPeriodUnitType PeriodUnitTime { get; set; }

    public string JSFPDepartment { get; set; }

    public bool ExcludeSubjectDisclosure { get; set; } = false;

    public string? Subject { get; set; }

    public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
    public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }

    public string? SubjectConfidentialityExclusionAuthority { get; set; }

    public bool ExcludeSubjectValueDisclosure { get; set; } = false;

    /// <summary>
    /// Not nullable, so a value that is left out binds as 0.
    /// </summary>
    public decimal SubjectValue { get; set; }

    public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
    public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }

    public string? SubjectValueConfidentialityExclusionAuthority { get; set; }

    public string? SubjectValueDescription { get; set; }

    public bool IsFinancedFromFunds { get; set; }

    public CRUContractStatus Status { get; set; }

    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Changes is declared nullable and Parties is not. Neither list has an initializer, so each
    /// stays null unless the request fills it.
    /// </summary>
    public List<CRUContractChangeDto>? Changes { get; set; }
    public List<CRUContractPartyDto> Parties { get; set; }
}
