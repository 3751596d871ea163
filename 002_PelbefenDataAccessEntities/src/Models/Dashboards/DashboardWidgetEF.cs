namespace Pelbefen.DataAccess.Entities.Models.Dashboards;

/// <summary>
/// Row of the DashboardWidget table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class DashboardWidgetEF : HorizonEntityBase
{
    public Guid DefinitionId { get; set; }
    public WidgetDefinitionEF Definition { get; set; }
    public Guid DashboardId { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
