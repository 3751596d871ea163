/*
 * Command to create a work log type under an optional parent, with a translated name, an optional
 * order index and a full-path name id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;

public class CreateWorkLogTypeCommand : CreateCommand
{
    /// <summary>
    /// DataAnnotations fills {0} with the property name; because the type is nullable, an omitted
    /// value fails validation.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }
    public Guid? ParentId { get; set; }
    public TranslationDto Name { get; set; }
    public int? OrderIndex { get; set; }
    public Guid? FullPathNameId { get; set; }
}
