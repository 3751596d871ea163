/*
 * Adapts the issue grid for picking issues instead of opening them. Each constructor turns off
 * row-click details and URL state persistence, and GetColumns drops CRUD columns. The
 * parameterless form uses the fixed key "GridIssueSelect". The keyed form with issueTypeId swaps
 * in an AJAX source for that type and, unlike the other two, does not turn off SelectRowOnClick.
 * The third form exposes filtering and deferral switches.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueSelectGridVM : IssueGridVM
    {
        public IssueSelectGridVM() : base("GridIssueSelect")
        {
            this.RowClickDetails = false;
            this.PersistStateToUrl = false;
            this.SelectRowOnClick = false;
        }

        public IssueSelectGridVM(string key, Guid? issueTypeId = null) : base(key)
        {
            this.RowClickDetails = false;
            this.PersistStateToUrl = false;
            this.DataSource = new AjaxGridDataSource("AllForGrid", "Issues", new { issueTypeId }, "");
        }

        public IssueSelectGridVM(string key, bool disableFiltering, bool deffered = false) : base(key)
        {
            this.RowClickDetails = false;
            this.PersistStateToUrl = false;
            this.SelectRowOnClick = false;
            this.DisableFiltering = disableFiltering;
            this.Deffered = deffered;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Filter any column that is Ticket CRUD
            foreach (var col in base.GetColumns())
            {
                // The type test also matches subclasses of GridCrudColumn; every other column is
                // yielded lazily in base order.
                if (col is GridCrudColumn)
                {
                    continue;
                }
                yield return col;
            }
        }

        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);
        }
    }
}
