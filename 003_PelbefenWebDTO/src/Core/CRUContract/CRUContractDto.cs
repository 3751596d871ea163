using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.Web.DTO.Core.CRUContract;

/// <summary>
/// Full contract record. Changes and Parties always start as empty lists, never null.
/// </summary>
public class CRUContractDto : BaseDto
{
    public Guid Id { get; set; }

    /// <summary>
    /// Contract Number
    /// </summary>
    public string? Number { get; set; }

    /// <summary>
    /// System Contract Number
    /// </summary>

    public string? CRUSystemNumber { get; set; }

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
    /// Free text that goes with the legal basis enum when no listed value fits.
    /// </summary>
    public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }

    /// <summary>
    /// The Authority Excluding Public Disclosure (Subject)
    /// </summary>
    public string? SubjectConfidentialityExclusionAuthority { get; set; }

    /// <summary>
    /// Value (decimal < 0)
    /// </summary>
    public decimal SubjectValue { get; set; }

    /// <summary>
    /// Detailed Legal Basis for Excluding Public Disclosure (Value)
    /// </summary>
    public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
    /// <summary>
    /// Free text that goes with the value legal basis enum when no listed value fits.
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
    /// Internal Status
    /// </summary>
    public CRUContractPelbefenStatus OxStatus { get; set; }

    /// <summary>
    /// Internal Status Change Date
    /// </summary>
    public DateTime? OxStatusChangeDate { get; set; }

    /// <summary>
    /// Internal Contract Number
    /// </summary>
    public int? OxOrdinalNumber { get; set; }

    /// <summary>
    /// Publish Date 
    /// </summary>
    public DateTime? PublishDate { get; set; }

    /// <summary>
    /// Updated Date
    /// </summary>
    public DateTime? UpdatedDate { get; set; }

    /// <summary>
    /// Collection of Contract History Records
    /// </summary>
    public List<CRUContractChangeDto> Changes { get; set; } = new();

    /// <summary>
    /// Collection of Contract Parties
    /// </summary>
    public List<CRUContractPartyDto> Parties { get; set; } = new();
}
