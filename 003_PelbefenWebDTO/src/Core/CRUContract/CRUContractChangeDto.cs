using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.CRUContract;

/// <summary>
/// One entry in a contract's change history; Index sets its position among the changes.
/// </summary>
public class CRUContractChangeDto : BaseDto
{
    /// <summary>
    /// ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Index
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Change Reason
    /// </summary>
    public CRUChangeReason ChangeReason { get; set; }

    /// <summary>
    /// Date of Change
    /// </summary>
    public DateOnly ChangeDate { get; set; }

    /// <summary>
    /// Change Description
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// CRUContractId
    /// </summary>
    public Guid CRUContractId { get; set; }
}
