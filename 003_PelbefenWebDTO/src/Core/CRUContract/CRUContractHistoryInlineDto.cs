using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.Web.DTO.Core.CRUContract;

/// <summary>
/// One saved version of a contract. Here SubjectValue is nullable and Parties may be null, unlike
/// CRUContractDto.
/// </summary>
public class CRUContractHistoryInlineDto : BaseDto
{
    /// <summary>
    /// Contract History ID
    /// </summary>
    public Guid Id { get; set; }
    /// <summary>
    /// Version
    /// </summary>
    public int Version { get; set; }

    /// <summary>
    /// Contract Number
    /// </summary>
    public string? Number { get; set; }

    /// <summary>
    /// Full Name of the User Who Saved This Version
    /// </summary>
    public string Author { get; set; }

    /// <summary>
    /// Save Date
    /// </summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// Exclusion of the contract number
    /// </summary>
    public bool WithoutContractNumber { get; set; }

    /// <summary>
    /// Contract Conclusion Date
    /// </summary>
    public DateOnly DateOfConclusion { get; set; }

    /// <summary>
    /// Period Type
    /// </summary>
    public CRUContractPeriodType PeriodType { get; set; }

    /// <summary>
    /// Date Start
    /// </summary>
    public DateOnly? ConclusionDateStart { get; set; }

    /// <summary>
    /// Date End
    /// </summary>
    public DateOnly? ConclusionDateEnd { get; set; }

    /// <summary>
    /// Number of Periods
    /// </summary>
    public int? PeriodNumber { get; set; }

    /// <summary>
    /// Period Unit Time
    /// </summary>
    public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }

    /// <summary>
    /// JSFP Department
    /// </summary>
    public string JSFPDepartment { get; set; }

    /// <summary>
    /// Subject Title
    /// </summary>
    public string Subject { get; set; }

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
    /// Value (decimal < 0)
    /// </summary>
    public decimal? SubjectValue { get; set; }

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
    /// Financed From EU Funds
    /// </summary>
    public bool IsFinancedFromFunds { get; set; }

    /// <summary>
    /// Contract Status
    /// </summary>
    public CRUContractStatus Status { get; set; }

    /// <summary>
    /// End Date
    /// </summary>
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Optional free text reason stored with this version.
    /// </summary>
    public string? Reason { get; set; }

    /// <summary>
    /// Internal Status
    /// </summary>
    public CRUContractPelbefenStatus OxStatus { get; set; }

    /// <summary>
    /// Collection of Contract Parties
    /// </summary>
    public List<CRUContractPartyDto>? Parties { get; set; }

    /// <summary>
    /// Names of the fields changed in this version; starts as an empty list.
    /// </summary>
    public List<string> ChangedFields { get; set; } = new();
}
