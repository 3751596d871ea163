/*
 * Modal form for adding or editing a note on a configuration item, rendered with the editable note
 * view.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;

public class CINoteFormVM : ModalContentVM
{
    public CINoteFormVM() : base("ConfigurationItemNotes/EditableNoteView") {}

    public CINoteFormVM(Guid configurationItemId) : this()
    {
        this.ConfigurationItemId = configurationItemId;
    }

    /// <summary>
    /// Chains through the id constructor and then the parameterless one, so the view path and item
    /// id are set before Id and Content. A new note keeps Id as Guid.Empty.
    /// </summary>
    public CINoteFormVM(ConfigurationItemNoteDto dto) : this(dto.ConfigurationItemId)
    {
        this.Id = dto.Id;
        this.Content = dto.Content;
    }

    public Guid Id { get; set; }

    [Required]
    public Guid ConfigurationItemId { get; set; }

    [Required]
    public string Content { get; set; }
}
