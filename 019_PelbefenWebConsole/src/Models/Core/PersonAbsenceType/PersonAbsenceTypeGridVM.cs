/*
 * Describes the grid that lists person absence types. It reads rows through an Ajax data source
 * and shows translated name and description columns plus edit and delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.PersonAbsenceType
{
    public class PersonAbsenceTypeGridVM : GridReportVM<PersonAbsenceTypeVM>
    {
        public PersonAbsenceTypeGridVM() : base("PersonAbsenceTypes") { }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "PersonAbsenceTypes");

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Neither translated column allows filtering or sorting.
            yield return new GridDataColumn("NameTranslated").Filterable(false).Sortable(false);
            yield return new GridDataColumn("DescriptionTranslated").Filterable(false).Sortable(false);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
