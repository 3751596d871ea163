using System;
using System.Collections.Generic;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.Others;
namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems;


/// <summary>
/// Represents a note associated with a configuration item in the system.
/// </summary>
/// <remarks>Configuration item notes are typically used to record observations, updates, or comments related to 
/// the maintenance, tracking, or auditing of configurable items within an organization's  infrastructure. Each
/// instance of this class is linked to a specific configuration item and includes metadata such as the creation  and
/// update timestamps, as well as references to the users who created or updated the note. This allows for  comprehensive
/// tracking of changes and collaboration among team members.</remarks>
public class ConfigurationItemNote : BaseModel
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationItemNote"/> class with a generated unique identifier.
    /// </summary>
    public ConfigurationItemNote()
    {
        // Every new note gets a fresh id at construction. A value assigned to Id later, for
        // example when an existing row is materialised, replaces this one.
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Gets or sets the content of the note as plain text.
    /// </summary>
    public string? ContentPlainText { get; set; }

    /// <summary>
    /// This is the backing field for Content, so that setting the rich text also refreshes
    /// ContentPlainText as a side effect.
    /// </summary>
    private string? content;

    /// <summary>
    /// Gets or sets the content of a note and updates the plain text content for HTML-formatted notes.
    /// </summary>
    /// <remarks> When a non-null content is set, the plain text representation is updated by converting the content
    /// from HTML. If an error occurs during conversion, the plain text content is unchanged. This
    /// property is suitable for scenarios where both the HTML and plain text versions of a note are required, such as
    /// rendering rich content and providing a text fallback.</remarks>
    public string? Content
    {
        // The getter returns the value exactly as it was set, with no conversion.
        get => content;
        // Setting Content is the only place where ContentPlainText is derived. Setting
        // ContentPlainText directly afterwards can leave the two out of step.
        set
        {
            content = value;
            // Assigning null clears Content but keeps the previous ContentPlainText, so the
            // plain-text copy can still hold text after the rich text is gone.
            if (value is not null)
                try
                {
                    // If the conversion throws, the exception is swallowed, and ContentPlainText
                    // keeps whatever value it had before. Content itself has already been assigned
                    // by this point, so the note holds new rich text with stale plain text.
                    ContentPlainText = HtmlHelper.ConvertToPlainText(value);
                }
                catch { /* ignore */ }
        }
    }

    /// <summary>
    /// Gets or sets the index that determines the display order of items.
    /// </summary>
    public int OrderIndex { get; set; }


    /// <summary>
    /// Gets or sets the unique identifier of the configuration item associated with this instance.
    /// </summary>
    public Guid ConfigurationItemId { get; set; }

    /// <summary>
    /// Gets or sets the configuration item associated with this instance.
    /// </summary>
    public ConfigurationItem ConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the optional unique identifier for the user who created this record.
    /// </summary>
    public Guid? CreatedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the user identity associated with the creation of this resource.
    /// </summary>
    public UserIdentity? CreatedByUser { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the item was created.
    /// </summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// Gets or sets the optional unique identifier of the user who last performed an update on this record.
    /// </summary>
    public Guid? UpdatedByUserId { get; set; }

    /// <summary>
    /// Gets or sets the user identity that last updated this resource.
    /// </summary>
    public UserIdentity? UpdatedByUser { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the item was last updated.
    /// </summary>
    public DateTime UpdatedDate { get; set; }

    /// <summary>
    /// The list of file attachments associated with this note
    /// </summary>
    public List<ConfigurationItemNoteAttachment>? Attachments { get; set; }
}
