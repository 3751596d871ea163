/*
 * Update input with the same members as the tab create command; LabelId is nullable yet marked
 * Required, so validation rejects null.
 */
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class UpdateFormAttributeTabCommand : UpdateCommand
{
    [Required]
    public Guid? LabelId { get; set; }

    public TranslationDto? Label { get; set; }

    public Guid? FormId { get; set; }
}
