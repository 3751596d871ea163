using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models.Dashboards;

/// <summary>
/// Row of the WidgetDefinition table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class WidgetDefinitionEF : HorizonEntityBase
{
    public string Type { get; set; }
    public string TitleOld { get; set; }
    public TranslationEF Title { get; set; }
    public Guid? TitleId { get; set; }
    public string Parameters { get; set; }
    public bool IsUser { get; set; }
}
