using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a CostCenterRelation entity.
/// </summary>
public class CostCenterRelation : BaseModel
{
    /// <summary>
    /// Gets or sets the CostCenter id.
    /// </summary>
    public Guid? CostCenterId { get; set; }

    /// <summary>
    /// Gets or sets the file attachment id.
    /// </summary>
    public Guid? FileAttachmentId { get; set; }

    /// <summary>
    /// Gets or sets the created date.
    /// </summary>
    public DateTime? CreatedDate { get; set; }

    /// <summary>
    /// Gets or sets the file attachment.
    /// </summary>
    public FileResource FileAttachment { get; set; }

    /// <summary>
    /// Represents a CostCenterRelation entity.
    /// </summary>
    public CostCenterRelation() { }
}
