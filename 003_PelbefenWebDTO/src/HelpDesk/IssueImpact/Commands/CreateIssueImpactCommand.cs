/*
 * Create request for an issue impact with a translated name, optional weight and a color string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;

public class CreateIssueImpactCommand : CreateCommand
{
    /// <summary>
    /// Data annotations put the property's display name into {0}, and Required fails when NameId is
    /// null.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public int? Weight { get; set; }
    public string Color { get; set; }
}
