/*
 * Contract fields shared by contract commands: number, conclusion date, period settings,
 * department, subject, subject value, funding flag, status, end date, and lists of changes and
 * parties. The subject and its value each carry a disclosure-exclusion block.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

public interface ICRUContractCommand
{
    public string? Number { get; set; }
    public bool WithoutContractNumber { get; set; }
    public DateOnly DateOfConclusion { get; set; }
    public bool IsIndefinitePeriod { get; set; }
    public CRUContractPeriodType PeriodType { get; set; }

    /// <summary>
    /// These nullable dates sit beside IsIndefinitePeriod, PeriodNumber and PeriodUnitTime, and
    /// this interface itself enforces no rule tying them together.
    /// </summary>
    public DateOnly? ConclusionDateStart { get; set; }
    public DateOnly? ConclusionDateEnd { get; set; }

    public int? PeriodNumber { get; set; }
    public CRUContractPeriodUnitType PeriodUnitTime { get; set; }
    public string? JSFPDepartment { get; set; }



    /// <summary>
    /// The exclusion flag heads a block with a legal-basis enum, a free-text Other basis and an
    /// authority string. The same pattern repeats for the subject value below.
    /// </summary>
    public bool ExcludeSubjectDisclosure { get; set; }
    public string Subject { get; set; }
    public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
    public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }
    public string? SubjectConfidentialityExclusionAuthority { get; set; }

    public bool ExcludeSubjectValueDisclosure { get; set; }
    /// <summary>
    /// This is a non-nullable decimal, unlike most optional fields here, so every implementation
    /// holds a value even when disclosure is excluded.
    /// </summary>
    public decimal SubjectValue { get; set; }
    public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
    public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }
    public string? SubjectValueConfidentialityExclusionAuthority { get; set; }
    public string? SubjectValueDescription { get; set; }
    public bool IsFinancedFromFunds { get; set; }



    public CRUContractStatus Status { get; set; }
    public DateTime? EndDate { get; set; }

    public List<CRUContractChangeDto> Changes { get; set; }
    public List<CRUContractPartyDto> Parties { get; set; }
}
