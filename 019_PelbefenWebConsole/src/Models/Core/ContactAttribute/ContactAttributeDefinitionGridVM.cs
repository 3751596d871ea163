/*
 * Defines the grid of contact attribute definitions under the key "GridContactAttributes", filling
 * the page and building a new Ajax source from "All" and "ContactAttributes" on each read.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.ContactAttribute
{
    public class ContactAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public ContactAttributeDefinitionGridVM() : base("GridContactAttributes")
        {
            AutoFill = true;
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "ContactAttributes");

        /// <summary>
        /// Columns appear in yield order. Required and Unique render as icons through templates,
        /// the data type column shows its display name and cannot be filtered, and the last column
        /// offers update and delete.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("LabelTranslated");
            yield return new GridDataColumn("DictionaryDefinitionName");
            yield return new GridDataColumn("DataFormat");
            yield return new GridDataColumn("Required").Template("RequiredIconTemplate");
            yield return new GridDataColumn("Unique").Template("UniqueIconTemplate");
            yield return new GridDataColumn("DataTypeDisplayName").Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
