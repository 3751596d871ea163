using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.CRUContract.Commands;

/// <summary>
/// PeriodUnitTime is not nullable here, so a value is always sent even when no period is used.
/// </summary>
public class CreateCRUContractCommand : CreateCommand, ICRUContractCommand
{
    public string? Number { get; set; }

    public bool WithoutContractNumber { get; set; }

    /// <summary>
    /// Contract Conclusion Date
    /// </summary>
    public DateOnly DateOfConclusion { get; set; }

    /// <summary>
    /// Indefinite
    /// </summary>
    public bool IsIndefinitePeriod { get; set; }

    /// <summary>
    /// Period Type
    /// </summary>
    public CRUContractPeriodType PeriodType { get; set; }

    /// <summary>
    /// Contract Start Date
    /// </summary>
    public DateOnly? ConclusionDateStart { get; set; }

    /// <summary>
    /// Contract End Date
    /// </summary>
    public DateOnly? ConclusionDateEnd { get; set; }

    /// <summary>
    /// Number of Periods
    /// </summary>
    public int? PeriodNumber { get; set; }

    /// <summary>
    /// Period Unit Time
    /// </summary>
    public CRUContractPeriodUnitType PeriodUnitTime { get; set; }

    /// <summary>
    /// JSFP Department
    /// </summary>
    public string JSFPDepartment { get; set; }

    /// <summary>
    /// Exclude Public Disclosure
    /// </summary>
    public bool ExcludeSubjectDisclosure { get; set; } = false;

    /// <summary>
    /// Subject Title
    /// </summary>
    public string? Subject { get; set; }

    /// <summary>
    /// Detailed Legal Basis for Excluding Public Disclosure (Subject)
    /// </summary>
    public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
    /// <summary>
    /// Free text that goes with the subject legal basis enum.
    /// </summary>
    public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// The Authority Excluding Public Disclosure (Subject)
    /// </summary>
    public string? SubjectConfidentialityExclusionAuthority { get; set; }

    /// <summary>
    /// Exclude Public Disclosure of Value
    /// </summary>
    public bool ExcludeSubjectValueDisclosure { get; set; } = false;

    /// <summary>
    /// Value (decimal < 0)
    /// </summary>
    public decimal SubjectValue { get; set; }

    /// <summary>
    /// Detailed Legal Basis for Excluding Public Disclosure (Value)
    /// </summary>
    public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
    /// <summary>
    /// Free text that goes with the value legal basis enum.
    /// </summary>
    public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// The Authority Excluding Public Disclosure (Value)
    /// </summary>
    public string? SubjectValueConfidentialityExclusionAuthority { get; set; }

    /// <summary>
    /// Description of Subject Matter
    /// </summary>
    public string? SubjectValueDescription { get; set; }

    /// <summary>
    /// Is Financed From EU Funds
    /// </summary>
    public bool IsFinancedFromFunds { get; set; }

    /// <summary>
    /// Contract Status
    /// </summary>
    public CRUContractStatus Status { get; set; }

    /// <summary>
    /// Contract End Date (if Status is Terminated)
    /// </summary>
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Changes may be null; Parties has no default and stays null unless sent.
    /// </summary>
    public List<CRUContractChangeDto>? Changes { get; set; }
    public List<CRUContractPartyDto> Parties { get; set; }

    public string? OxDepartment { get; set; }

    public string? OxLocation { get; set; }

    public Guid? OxOrganizationalStructureId { get; set; }

    /// <summary>
    /// Read-only, so every new contract reports Draft whatever the client sends.
    /// </summary>
    public CRUContractPelbefenStatus OxStatus => CRUContractPelbefenStatus.Draft;

    /// <summary>
    /// Evaluated on each read with local time, so repeated reads give different values.
    /// </summary>
    public DateTime? OxStatusChangeDate => DateTime.Now;
}
