/*
 * Describes a report shown as a kanban board: GridForeignColumn category columns and ordinary
 * columns, each exposed as a property and a getter method, plus a filter, a maximize flag and a
 * hidden-column check.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    public interface IKanbanReport : IReport
    {
        IEnumerable<GridColumn> GetCategoryColumns();
        IEnumerable<GridColumn> GetColumns();
        IEnumerable<GridForeignColumn> CategoryColumns { get; }
        IEnumerable<GridColumn> Columns { get; }
        bool IsColumnHidden(string name);
        IFilter Filter { get; set; }
        bool Maximize { get; set; }
    }
}
