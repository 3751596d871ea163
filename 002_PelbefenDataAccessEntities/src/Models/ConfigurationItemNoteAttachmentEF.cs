/*
 * Links a configuration item note to a file resource, both through required Ids, and adds a
 * ContentAttachment flag.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationItemNoteAttachmentEF : HorizonEntityBase
{
    public Guid ConfigurationItemNoteId { get; set; }
    public FileResourceEF FileResource { get; set; }
    public Guid FileResourceId { get; set; }
    public bool ContentAttachment { get; set; }
}
