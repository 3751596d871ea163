/*
 * Describes the database-connection grid. Rows of DatabaseConnectionVM are loaded by AJAX from the
 * All action of the DatabaseConnections controller. Engine values are shown as enum text, and a
 * CRUD column's allowed actions follow the two Disable flags.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DatabaseConnectionGridVM : GridReportVM<DatabaseConnectionVM>
    {
        protected SelectList DatabaseConnectionEngines { get; set; }

        public bool DisableRemoval { get; set; } = true;
        public bool DisableEdit { get; set; } = true;

        public DatabaseConnectionGridVM() : base("GridDatabaseConnections")
        {
            AutoFill = true;
            // Built once per instance from the DatabaseConnectionEngine enum, using the "Value"
            // and "Text" fields. The foreign column uses it to show the engine's text instead of
            // its stored value.
            DatabaseConnectionEngines = new SelectList(EnumExtensions.GetEnumSelectList<DatabaseConnectionEngine>(), "Value", "Text");
        }

        /// <summary>
        /// A new data source is created on every read. The controller name comes from stripping
        /// "Controller", so "DatabaseConnectionsController" becomes "DatabaseConnections".
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource(nameof(DatabaseConnectionsController.All), nameof(DatabaseConnectionsController).Replace("Controller", string.Empty));

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DatabaseConnectionVM.Name));
            yield return new GridForeignColumn(nameof(DatabaseConnectionVM.DatabaseEngine), DatabaseConnectionEngines);
            yield return new GridDataColumn(nameof(DatabaseConnectionVM.Server));
            yield return new GridDataColumn(nameof(DatabaseConnectionVM.DatabaseName));
            yield return new GridDataColumn(nameof(DatabaseConnectionVM.ServiceName));
            yield return new GridDataColumn(nameof(DatabaseConnectionVM.SID));
            // With both flags at their default of true, only Read is offered; setting both to
            // false offers All.
            yield return new GridCrudColumn(DisableRemoval ? (DisableEdit ? GridCrudAction.Read : GridCrudAction.Read | GridCrudAction.Update) : (DisableEdit ? (GridCrudAction.Read | GridCrudAction.Update) : GridCrudAction.All));
        }
    }
}
