/*
 * Create request for a comment type whose name and description arrive as translation IDs with
 * TranslationDto payloads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;

public class CreateIssueCommentTypeCommand : CreateCommand
{
    public Guid Id { get; set; }

    /// <summary>
    /// Nullable, so Required fails when no NameId is sent.
    /// </summary>
    [Required]
    public Guid? NameId { get; set; }

    public TranslationDto Name { get; set; }

    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
}
