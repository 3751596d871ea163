using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.CRUContract;

/// <summary>
/// Short contract row for list views; most fields are nullable, unlike CRUContractDto.
/// </summary>
public class CRUContractInlineDto : BaseDto
{
    /// <summary>
    /// Contract ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Contract Number
    /// </summary>
    public string? ContractNumber { get; set; }

    /// <summary>
    /// Exclusion of the contract number
    /// </summary>
    public bool WithoutContractNumber { get; set; }

    /// <summary>
    /// Contract Conclusion Date
    /// </summary>
    public DateOnly DateOfConclusion { get; set; }

    /// <summary>
    /// Contract Status
    /// </summary>
    public CRUContractStatus Status { get; set; }

    /// <summary>
    /// Subject Title
    /// </summary>
    public string? Subject { get; set; }

    /// <summary>
    /// Value (decimal < 0)
    /// </summary>
    public decimal? SubjectValue { get; set; }

    /// <summary>
    /// Internal Status
    /// </summary>
    public CRUContractPelbefenStatus OxStatus { get; set; }

    /// <summary>
    /// Internal Status Change Date
    /// </summary>
    public DateTime? OxStatusChangeDate { get; set; }

    /// <summary>
    /// Full Name of the Contract Creator
    /// </summary>
    public string? CreatedByFullName { get; set; }

    /// <summary>
    /// Creation Date 
    /// </summary>
    public DateTime? CreatedDate { get; set; }

    /// <summary>
    /// Full Name of the Last Contract Editor
    /// </summary>
    public string? UpdatedByFullName { get; set; }

    /// <summary>
    /// Update Date
    /// </summary>
    public DateTime? UpdatedDate { get; set; }

    /// <summary>
    /// Internal Contract Number
    /// </summary>
    public int? OxOrdinalNumber { get; set; }

    /// <summary>
    /// System Contract Number
    /// </summary>
    public string? CRUSystemNumber { get; set; }
}
