/*
 * Update request for an issue priority: a required translated name ID with a message naming the
 * field, optional weight, a color and an external key string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriority.Commands;

public class UpdateIssuePriorityCommand : UpdateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public int? Weight { get; set; }
    public string Color { get; set; }
    public string ExternalKey { get; set; }
}
