/*
 * Holds one note as shown in a widget: its content and plain text, order index, owning item,
 * creating and updating users with timestamps, and avatar file references.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;

public class ConfigurationItemNoteVM
{
    /// <summary>
    /// Copies every field from the widget DTO with no conversion, so the dates keep the DTO's kind.
    /// </summary>
    public ConfigurationItemNoteVM(CINoteWidgetDataDto dto)
    {
        this.Id = dto.Id;
        this.Content = dto.Content;
        this.ContentPlainText = dto.ContentPlainText;
        this.OrderIndex = dto.OrderIndex;
        this.ConfigurationItemId = dto.ConfigurationItemId;
        this.CreatedByUserId = dto.CreatedByUserId;
        this.CreatedByFullName = dto.CreatedByFullName;
        this.UpdatedByUserId = dto.UpdatedByUserId;
        this.UpdatedByFullName = dto.UpdatedByFullName;
        this.CreatedDate = dto.CreatedDate;
        this.UpdatedDate = dto.UpdatedDate;
        this.UserIdentityLogoFileResourceId = dto.UserIdentityLogoFileResourceId;
        this.PersonPhotoFileResourceId = dto.PersonPhotoFileResourceId;
    }

    public Guid Id { get; set; }
    public string Content { get; set; }
    public string ContentPlainText { get; set; }
    public int OrderIndex { get; set; }
    public Guid ConfigurationItemId { get; set; }
    public Guid? CreatedByUserId { get; set; }
    public string CreatedByFullName { get; set; }
    public DateTime? CreatedDate { get; set; }
    public Guid? UpdatedByUserId { get; set; }
    public string UpdatedByFullName { get; set; }
    public DateTime? UpdatedDate { get; set; }
    /// <summary>
    /// Two separate image references, one for a user identity logo and one for a person photo;
    /// either may be null.
    /// </summary>
    public Guid? UserIdentityLogoFileResourceId { get; set; }
    public Guid? PersonPhotoFileResourceId { get; set; }
}
