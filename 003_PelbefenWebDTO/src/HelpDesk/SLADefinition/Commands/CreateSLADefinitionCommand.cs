/*
 * Create payload for an SLA definition: active flag, translated name and description, type,
 * action, duration, ordering and an optional schedule. NameId and NameOld travel beside the Name
 * translation, and DescriptionId and DescriptionOld beside the Description translation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

public class CreateSLADefinitionCommand : CreateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public bool IsActive { get; set; }

    /// <summary>
    /// Name is a reference type, so [Required] rejects a null Name.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public TranslationDto Name { get; set; }

    public Guid? NameId { get; set; }

    public string NameOld { get; set; }

    /// <summary>
    /// A plain int, not an enum type.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int SLAType { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int SLAAction { get; set; }

    /// <summary>
    /// Whole seconds in an int, for example 8 hours is 8 × 3600 = 28800; [Required] never rejects
    /// an int, so 0 passes.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int DurationInSeconds { get; set; }

    public TranslationDto Description { get; set; } // Displayed value
    public Guid? DescriptionId { get; set; }

    public string DescriptionOld { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int OrderIndex { get; set; }

    public Guid? ScheduleDefinitionId { get; set; }
}
