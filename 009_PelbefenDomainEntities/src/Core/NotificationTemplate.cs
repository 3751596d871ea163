using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a NotificationTemplate entity.
/// </summary>
public class NotificationTemplate : BaseModel
{
    /// <summary>
    /// Gets or sets the NotificationType.
    /// </summary>
    public int NotificationType { get; set; }
    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the Recipients.
    /// </summary>
    public string Recipients { get; set; }
    /// <summary>
    /// Gets or sets the SubjectOld.
    /// </summary>
    [Obsolete]
    public string SubjectOld { get; set; }

    /// <summary>
    /// Gets or sets the Subject.
    /// </summary>
    public Translation Subject { get; set; }
    /// <summary>
    /// Gets or sets the SubjectId.
    /// </summary>
    public Guid? SubjectId { get; set; }
    /// <summary>
    /// Gets or sets the ContentOld.
    /// </summary>
    [Obsolete]
    public string ContentOld { get; set; }

    /// <summary>
    /// Gets or sets the Content.
    /// </summary>
    public Translation Content { get; set; }
    /// <summary>
    /// Gets or sets the ContentId.
    /// </summary>
    public Guid? ContentId { get; set; }
    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets the Module.
    /// </summary>
    public int? Module { get; set; }
    /// <summary>
    /// Gets or sets the BusinessObject.
    /// </summary>
    public int? BusinessObject { get; set; }

}
