/*
 * Grid of the attribute definitions attached to location structures, with AutoFill turned on and
 * rows from the "All" action of LocationStructureAttributes. The columns show an
 * AttributeDefinitionVM's name, translated label, dictionary, format, required and unique flags
 * and data type, followed by edit and delete actions.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.LocationStructureAttribute
{
    public class LocationStructureAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public LocationStructureAttributeDefinitionGridVM() : base("GridLocationStructureAttributes")
        {
            AutoFill = true;
        }
        /// <summary>
        /// A new data source object is built each time the property is read.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("All", "LocationStructureAttributes", null, "");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name");
            yield return new GridDataColumn("LabelTranslated");
            yield return new GridDataColumn("DictionaryDefinitionName");
            yield return new GridDataColumn("DataFormat");
            yield return new GridDataColumn("Required").Template("RequiredIconTemplate");
            yield return new GridDataColumn("Unique").Template("UniqueIconTemplate");
            // The data type column can't be filtered.
            yield return new GridDataColumn("DataTypeDisplayName")
                .Filterable(false);
            // Rows offer only Update and Delete, and no create or read action.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
