/*
 * Builds the grid of view definitions for one view code, passing that code as the viewCode route
 * value to the "AllForViewCode" source. GetColumns picks the template of the name column from the
 * stored code. It then adds five flag columns that share one boolean template, followed by a CRUD
 * column.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueView
{
    public class IssueViewGridVM : GridReportVM<Web.Console.Models.Settings.UIViewDefinitionVM>
    {
        /// <summary>
        /// The field is set once in the constructor and read only by GetColumns, to choose the name
        /// column.
        /// </summary>
        private string viewCode;

        public IssueViewGridVM(string gridName, string viewCode) : base(gridName)
        {
            this.viewCode = viewCode;
            AutoFill = true;
            DataSource = new AjaxGridDataSource("AllForViewCode", "UIViewDefinitions", new { viewCode = viewCode });
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The comparison is exact and case-sensitive: only "GridIssues" and "GridAssets" get a
            // Name column, and any other code yields a grid without one.
            if (viewCode == "GridIssues")
            {
                yield return new GridDataColumn("Name").MinWidth(100).Template("IssuesViewNameTemplate");
            }
            else if (viewCode == "GridAssets")
            {
                yield return new GridDataColumn("Name").MinWidth(100).Template("AssetsViewNameTemplate");
            }
            // Each of the five flag columns starts at width 50 and may shrink to 20.
            yield return new GridDataColumn("IsDefault").Template("IssueViewBoolTemplate").
                DefaultColumnWidth(50).MinWidth(20);
            yield return new GridDataColumn("IsPredefined").Template("IssueViewBoolTemplate").
                DefaultColumnWidth(50).MinWidth(20);
            yield return new GridDataColumn("IsUser").Template("IssueViewBoolTemplate").
                DefaultColumnWidth(50).MinWidth(20);
            yield return new GridDataColumn("IsAgent").Template("IssueViewBoolTemplate").
                DefaultColumnWidth(50).MinWidth(20);
            yield return new GridDataColumn("IsUserDefined").Template("IssueViewBoolTemplate").
                DefaultColumnWidth(50).MinWidth(20);

            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
