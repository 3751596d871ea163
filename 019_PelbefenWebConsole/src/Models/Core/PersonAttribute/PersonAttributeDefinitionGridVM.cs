/*
 * Defines the grid of person attribute definitions, with AttributeDefinitionVM rows loaded through
 * an Ajax data source named PersonAttributes, and with update and delete actions.
 */
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.PersonAttribute
{
    public class PersonAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public PersonAttributeDefinitionGridVM() : base("GridPersonAttributes")
        {
            // AutoFill is switched on for this grid; the absence and duty grids do not set it.
            AutoFill = true;
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "PersonAttributes");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("LabelTranslated");
            yield return new GridDataColumn("DictionaryDefinitionName");
            yield return new GridDataColumn("DataFormat");
            // Required and Unique values render through icon templates instead of plain text.
            yield return new GridDataColumn("Required").Template("RequiredIconTemplate");
            yield return new GridDataColumn("Unique").Template("UniqueIconTemplate");
            // This is the only column here that disables filtering.
            yield return new GridDataColumn("DataTypeDisplayName").Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
