using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a CRUContractChangeHistory entity.
/// </summary>
public class CRUContractChangeHistory : BaseModel
{
    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the reason for the change.
    /// </summary>
    public CRUChangeReason ChangeReason { get; set; }

    /// <summary>
    /// Gets or sets the date the change was made.
    /// </summary>
    public DateOnly ChangeDate { get; set; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the associated CRU contract history.
    /// </summary>
    public Guid CRUContractHistoryId { get; set; }

    /// <summary>
    /// Gets or sets the associated CRU contract history.
    /// </summary>
    public CRUContractHistory CRUContractHistory { get; set; }
}
