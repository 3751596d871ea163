/*
 * Modal form model for one dashboard widget: which definition it shows, plus its position and size
 * as integers.
 */
using System;

namespace Pelbefen.Web.Console.Models.Core.Dashboards;

public class DashboardWidgetVM : ModalContentVM
{
    public Guid Id { get; set; }
    public Guid DefinitionId { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }

    public DashboardWidgetVM() : base("Dashboards/EditableWidgetView")
    {
    }
}
