/*
 * Note on a configuration item. It holds the content both as stored and as plain text, an order
 * index, the creating and updating users with their dates, and the attached files.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemNoteEF : HorizonEntityBase
{
    public string Content { get; set; }
    public string ContentPlainText { get; set; }
    public int OrderIndex { get; set; }

    public Guid ConfigurationItemId { get; set; }
    public ConfigurationItemEF ConfigurationItem { get; set; }

    // Navigation properties (optional, for audit trail)
    public Guid? CreatedByUserId { get; set; }
    /// <summary>
    /// The creator and updater Ids are nullable, but CreatedDate and UpdatedDate are not, so the
    /// dates default to DateTime.MinValue unless set.
    /// </summary>
    public UserIdentityEF? CreatedByUser { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? UpdatedByUserId { get; set; }
    public UserIdentityEF? UpdatedByUser { get; set; }

    public DateTime UpdatedDate { get; set; }
    /// <summary>
    /// Attachments has no initializer, so it is null on a new note.
    /// </summary>
    public List<ConfigurationItemNoteAttachmentEF> Attachments { get; set; }
}
