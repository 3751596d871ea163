/*
 * Places one widget definition on a dashboard. X, Y, Width and Height give its position and size
 * as plain integers, and the nested Definition object is optional.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.WidgetDefinition;

namespace Pelbefen.Web.DTO.Core.Dashboards;

public class DashboardWidgetDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid DefinitionId { get; set; }
    public Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto? Definition { get; set; }
    public Guid DashboardId { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
