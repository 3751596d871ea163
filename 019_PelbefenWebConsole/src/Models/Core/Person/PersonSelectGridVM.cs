/*
 * Reuses the person grid for picking persons. It swaps in a data source filtered only by the
 * reporter organization and turns off URL state persistence. It passes the base columns through,
 * always dropping the CRUD column and, on request, disabling filtering on data columns.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonSelectGridVM : PersonGridVM
    {
        private bool disableFiltering;
        private Guid? reporterOrganizationId;

        public PersonSelectGridVM(string key, bool disableFiltering = false, bool deffered = false, Guid? reporterOrganizationId = null) : base(key)
        {
            this.disableFiltering = disableFiltering;
            this.Deffered = deffered;
            this.PersistStateToUrl = false;
            this.reporterOrganizationId = reporterOrganizationId;
            // Replaces the data source set by the base constructor; this one carries only
            // OrganizationId, without WithOrganizations.
            this.DataSource = new AjaxGridDataSource("AllForGrid", "Persons", new { OrganizationId = this.reporterOrganizationId });
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            foreach (var gridColumn in base.GetColumns())
            {
                // For columns that are not GridDataColumn the cast gives null, the call is skipped
                // and the column is yielded unchanged.
                if (this.disableFiltering)
                {
                    (gridColumn as GridDataColumn)?.Filterable(false);
                }

                // Drops the CRUD column whatever the user's permissions.
                if (gridColumn is not GridCrudColumn)
                    yield return gridColumn;
            }
        }
    }
}
