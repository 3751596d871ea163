/*
 * Places one widget definition on a dashboard as a rectangle with X, Y, Width and Height, and
 * tests two rectangles for overlap.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Dashboards;

public class DashboardWidget : BaseModel
{
    public Guid DefinitionId
    {
        get;
        set;
    }

    public WidgetDefinition Definition
    {
        get;
        set;
    }

    public Guid DashboardId
    {
        get;
        set;
    }

    public int X
    {
        get;
        set;
    }

    public int Y
    {
        get;
        set;
    }

    public int Width
    {
        get;
        set;
    }

    public int Height
    {
        get;
        set;
    }

    /// <summary>
    /// Edges that only touch do not overlap: with this at X 0, Width 4, a widget at X 4 returns
    /// false.
    /// </summary>
    public bool DoesOverlap(DashboardWidget widget)
    {
        if (widget.X >= this.X + this.Width || widget.X + widget.Width <= this.X)
            return false;

        return !(widget.Y >= this.Y + this.Height) && !(widget.Y + widget.Height <= this.Y);
    }
}
