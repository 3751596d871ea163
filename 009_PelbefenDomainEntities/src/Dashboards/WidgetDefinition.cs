/*
 * A kind of dashboard widget: a type string, a translated title and parameters kept as JSON text.
 * CreateSystem builds a non-user definition. Its title is a system translation keyed
 * "WidgetDefinition_" plus the type, and its parameters are a serialized
 * WidgetIssueDetailsPanelParameters for the given panel type.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Dashboards.Widgets;
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.Dashboards;

public class WidgetDefinition : BaseModel
{
    public string Type
    {
        get;
        set;
    }

    public string TitleOld
    {
        get;
        set;
    }

    public Translation Title
    {
        get;
        set;
    }

    public Guid? TitleId
    {
        get;
        set;
    }

    public string Parameters
    {
        get;
        set;
    }

    public bool IsUser
    {
        get;
        set;
    }

    /// <summary>
    /// Each call generates a new Id and a new Translation, so repeated calls yield separate
    /// definitions.
    /// </summary>
    public static WidgetDefinition CreateSystem(Guid dralaDexId, string type, IssuePanelType widgetType, string titleEn, string titlePl, string titleDe, string titleEs)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Type = type,
            Title = Translation.CreateSystem($"WidgetDefinition_{type}", titleEn, titlePl, titleDe, titleEs),
            Parameters = JsonConvert.SerializeObject(new WidgetIssueDetailsPanelParameters(widgetType)),
            IsUser = false
        };
    }
}
