/*
 * Update request with the same fields as the create command, including the Required check and
 * message on NameId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;

public class UpdateIssueImpactCommand : UpdateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public int? Weight { get; set; }
    public string Color { get; set; }
}
