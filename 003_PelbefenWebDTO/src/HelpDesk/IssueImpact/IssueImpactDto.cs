/*
 * Two impact shapes: a full DTO with translation data, weight and color, and a lighter list item
 * holding just ID, name string and weight, not derived from BaseDto.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact;

public class IssueImpactDto : BaseDto
{
    public Guid Id { get; set; }
    public string NameTranslated { get; set; }
    public Guid? NameId { get; set; }
    public TranslationDto Name { get; set; }
    public int? Weight { get; set; }
    public string Color { get; set; }
}

public class IssueImpactListDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int? Weight { get; set; }
}
