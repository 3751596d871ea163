/*
 * Command to update a work log type; it carries the same fields as the create command except
 * OrderIndex.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Commands;

public class UpdateWorkLogTypeCommand : UpdateCommand
{
    /// <summary>
    /// Required on a nullable Guid, so a missing NameId fails validation with the same message as
    /// on create.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public Guid? ParentId { get; set; }
    public Guid? FullPathNameId { get; set; }
}
