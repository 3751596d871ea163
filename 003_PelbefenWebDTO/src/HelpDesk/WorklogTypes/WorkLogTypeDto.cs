/*
 * A work log type with its ids, a default flag, a translated name and full path, a parent link and
 * a children flag.
 */
using System;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.WorklogTypes;

public class WorkLogTypeDto : Common.BaseDto
{
    public Guid Id { get; set; }
    public Guid DralaDexId { get; set; }
    public bool IsDefault { get; set; }
    public TranslationDto Name { get; set; }
    public string NameTranslated { get; set; }
    public string FullPathNameTranslated { get; set; }
    public Guid? ParentId { get; set; }
    public bool HasChilderen { get; set; }
}
