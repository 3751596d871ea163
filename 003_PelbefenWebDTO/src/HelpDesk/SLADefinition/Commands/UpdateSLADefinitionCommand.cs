using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

/// <summary>
/// Update payload for an SLA definition, field for field the same as CreateSLADefinitionCommand but
/// built on UpdateCommand.
/// </summary>
public class UpdateSLADefinitionCommand : UpdateCommand
{
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public bool IsActive { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public TranslationDto Name { get; set; }

    public Guid? NameId { get; set; }

    public string NameOld { get; set; }

    /// <summary>
    /// SLAType and SLAAction are spelled Slatype and Slaaction on SLADefinitionDto.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int SLAType { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int SLAAction { get; set; }

    /// <summary>
    /// Seconds held in an int: 1 day is 86400, and int.MaxValue is about 68 years.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int DurationInSeconds { get; set; }

    /// <summary>
    /// Unlike Name, this is not required, so null is accepted.
    /// </summary>
    public TranslationDto Description { get; set; }
    public Guid? DescriptionId { get; set; }

    public string DescriptionOld { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public int OrderIndex { get; set; }

    /// <summary>
    /// Nullable, so an SLA definition may have no schedule.
    /// </summary>
    public Guid? ScheduleDefinitionId { get; set; }
}
