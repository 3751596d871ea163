/*
 * Read model for an SLA definition: the commands' fields, plus display strings for name and
 * description and the nested schedule.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.ScheduleDefinition;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition;

public class SLADefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public bool IsActive { get; set; }

    public string NameOld { get; set; }

    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    /// <summary>
    /// A plain string beside the Name TranslationDto and the NameOld string.
    /// </summary>
    public string NameTranslated { get; set; }
    public int Slatype { get; set; }
    public int Slaaction { get; set; }
    public int DurationInSeconds { get; set; }

    public string DescriptionOld { get; set; }

    public Guid? DescriptionId { get; set; }
    public TranslationDto Description { get; set; }
    public string DescriptionTranslated { get; set; }
    public int OrderIndex { get; set; }
    public Guid? ScheduleDefinitionId { get; set; }

    /// <summary>
    /// The full schedule object that goes with ScheduleDefinitionId.
    /// </summary>
    public ScheduleDefinitionDto ScheduleDefinition { get; set; }
}
