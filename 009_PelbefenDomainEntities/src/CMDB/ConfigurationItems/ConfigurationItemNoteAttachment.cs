using System;
using Pelbefen.Domain.Entities.Common;
namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems;

/// <summary>
/// Represents an attachment associated with a configuration item note, including file metadata and attachment status.
/// </summary>
/// <remarks>Use this class to track and manage attachments linked to configuration item notes, such as files or
/// documents. The properties provide information about the associated note, file resource, and whether the attachment is
/// embedded within note content or stored separately.</remarks>
public class ConfigurationItemNoteAttachment : BaseModel
{

    /// <summary>
    /// Gets or sets the unique identifier for the configuration item note.
    /// </summary>
    public Guid ConfigurationItemNoteId { get; set; }

    /// <summary>
    /// Gets or sets the file resource associated with this instance.
    /// </summary>
    public FileResource FileResource { get; set; }

    /// <summary>
    /// Gets or sets the identifier of the file resource to be used.
    /// </summary>
    public Guid FileResourceId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the object includes a content attachment.
    /// </summary>
    public bool ContentAttachment { get; set; }
}
