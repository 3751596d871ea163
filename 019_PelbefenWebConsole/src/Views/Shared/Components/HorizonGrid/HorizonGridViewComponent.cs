/*
 * Renders a grid for a report and defines the column and row-action types a grid can carry. Invoke
 * hands the report's key to the view as GridName and passes the report itself as the model. An
 * action column holds an ordered list of actions. The CRUD column fills that list from flags when
 * it is constructed, so read, update and delete actions appear in that fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid
{
    public class HorizonGridViewComponent : ViewComponent
    {
        public HorizonGridViewComponent()
        {
            
        }
        public IViewComponentResult Invoke(IGridReport report)
        {
            ViewBag.GridName = report.Key;

            return View(report);
        }

    }

    public class GridAction
    {
        public GridAction(string name, string actionName, string icon)
        {
            Name = name;
            ActionName = actionName;
            Icon = icon;
        }

        public string Name { get; set; }
        public string ActionName { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// No constructor here sets this, so unless it is assigned it keeps the enum's default
        /// member, Js.
        /// </summary>
        public Type ActionType { get; set; }
        public enum Type
        {
            Js,
            Controller
        }
        public bool Enabled { get; set; } = true;
    }

    public class GridDeleteAction : GridAction
    {
        public GridDeleteAction() : base("Delete", "Delete", "far fa-trash-alt k-text-error"){}
    }

    public class GridReadAction : GridAction
    {
        public GridReadAction() : base("Read", "Read", "fad fa-eye k-text-primary"){}
    }
    
    public class GridUpdateAction : GridAction
    {
        public GridUpdateAction() : base("Update", "Update", "far fa-edit k-text-success"){}
    }
    
    public class GridActionColumn : GridColumn
    {
        public List<GridAction> Actions { get; } = new List<GridAction>();

        /// <summary>
        /// Returns the column itself so calls can be chained, as in new
        /// GridActionColumn().AddAction(new GridReadAction()).AddAction(new GridDeleteAction()).
        /// </summary>
        public GridActionColumn AddAction(GridAction a)
        {
            Actions.Add(a);
            return this;
        }
    }

    public abstract class GridColumn
    {
        public string Name { get; set; }
        public bool IsVisibleOnGrid { get; set; } = true;
    }

    public class GridCrudColumn : GridActionColumn
    {
        private GridCrudAction gridCrudAction;

        /// <summary>
        /// Each flag is tested on its own, so a value that combines Read and Delete yields two
        /// actions, read then delete. The stored flags are not looked at again after construction.
        /// </summary>
        public GridCrudColumn(GridCrudAction gridCrudAction = GridCrudAction.All)
        {
            this.gridCrudAction = gridCrudAction;

            if (gridCrudAction.HasFlag(GridCrudAction.Read))
            {
                AddAction(new GridReadAction());
            }

            if (gridCrudAction.HasFlag(GridCrudAction.Update))
            {
                AddAction(new GridUpdateAction());
            }

            if (gridCrudAction.HasFlag(GridCrudAction.Delete))
            {
                AddAction(new GridDeleteAction());
            }
        }

    }

    

}
