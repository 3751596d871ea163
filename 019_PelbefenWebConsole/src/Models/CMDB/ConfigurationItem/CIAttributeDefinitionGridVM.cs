/*
 * Defines the grid that lists attribute definitions of configuration items. Its rows are
 * AttributeDefinitionVM items, its data comes from an AjaxGridDataSource built from "All" and
 * "CIAttributes", and GetColumns yields the columns in display order.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class CIAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
{
    public CIAttributeDefinitionGridVM() : base("GridCIAttributes")
    {

    }

    public override GridDataSource DataSource => new AjaxGridDataSource("All", "CIAttributes");

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn("Name");
        yield return new GridDataColumn("LabelTranslated");
        yield return new GridDataColumn("DictionaryDefinitionName");
        yield return new GridDataColumn("DataFormat");
        yield return new GridDataColumn("Required").Template("RequiredIconTemplate");
        // Unique uses the same icon-template style as Required, but the column starts hidden.
        yield return new GridDataColumn("Unique").Template("UniqueIconTemplate").Hide();
        yield return new GridDataColumn("DataTypeDisplayName").Filterable(false);

        // The last column gives each row edit and delete actions; there is no create action.
        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
    }
}
