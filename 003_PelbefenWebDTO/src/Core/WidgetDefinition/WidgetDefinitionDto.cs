/*
 * Read model of a widget definition whose two layout flags are computed from Type on each read and
 * have no setter.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition;

public class WidgetDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public string Type { get; set; }
    public string TitleTranslated { get; set; }
    public Guid? TitleId { get; set; }
    public TranslationDto Title { get; set; }
    public string Parameters { get; set; }
    public bool IsUser { get; set; }
    /// <summary>
    /// Only the exact, case-sensitive "ReportWidget" turns the border off; "reportwidget", null or
    /// any other type gives true.
    /// </summary>
    public bool DisplayBorder => Type != "ReportWidget";
    /// <summary>
    /// True only for the exact type "ClientShortcutsWidget"; null or any other value gives false.
    /// </summary>
    public bool Scrollable => Type == "ClientShortcutsWidget";
    public Guid IssueTypeId { get; set; }
}
