/*
 * Describes the workflows grid: its GridWorkflows id, an Ajax source on the All action of the
 * Workflows controller, its columns, and a toggle that activates or deactivates workflows through
 * /Workflows/ToggleActive. The toggle labels are localizer keys and the icons are Font Awesome
 * class names.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowGridVM : GridReportVM<WorkflowVM>, IPelbefenToggle
    {
        public WorkflowGridVM() : base("GridWorkflows") { }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "Workflows");
        public string ToggleOnLocalizerKey => "Activate workflows";
        public string ToggleOffLocalizerKey => "Deactivate workflows";
        public string ToggleOnButtonIcon => "fa-solid fa-plug-circle-check";
        public string ToggleOffButtonIcon => "fa-solid fa-plug-circle-xmark";
        public string ActionUrl => "/Workflows/ToggleActive";
        
        /// <summary>
        /// The columns appear in the order yielded. They are an IsActive icon drawn by
        /// ActiveIconTemplate, a details column for the name built with "Workflows" and "Path", the
        /// description, and every CRUD action.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("IsActive").Template("ActiveIconTemplate");
            yield return new GridDetailsColumn(nameof(WorkflowVM.Name), "Workflows", "Path");
            yield return new GridDataColumn(nameof(WorkflowVM.Description));
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
