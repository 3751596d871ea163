/*
 * Update request for a comment type with a required name translation ID and optional description
 * translation, mirroring the create command without its Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;

public class UpdateIssueCommentTypeCommand : UpdateCommand
{
    [Required]
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }

    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
}
