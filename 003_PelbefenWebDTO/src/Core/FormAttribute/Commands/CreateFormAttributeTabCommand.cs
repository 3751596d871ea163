/*
 * Create input for a form tab; LabelId is a nullable Guid marked Required, so data-annotation
 * validation rejects it when null, while Label and FormId stay optional.
 */
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class CreateFormAttributeTabCommand : CreateCommand
{
    [Required]
    public Guid? LabelId { get; set; }

    public TranslationDto? Label { get; set; }

    public Guid? FormId { get; set; }
}
