/*
 * Grid of organization attribute definitions read from the All action of the
 * OrganizationAttributes controller without route values. The constructor turns on AutoFill, and
 * no column is hidden.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.OrganizationAttribute
{
    public class OrganizationAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public OrganizationAttributeDefinitionGridVM() : base("GridOrganizationAttributes")
        {
            AutoFill = true;
        }

        /// <summary>
        /// The property is expression-bodied, so every read builds a new data source object.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource(
            readAction: "All",
            readController: "OrganizationAttributes",
            null,
            readData: "");

        /// <summary>
        /// Same columns as the document attribute grid, but Unique stays visible. The data type
        /// column cannot be filtered, and the last column offers update and delete.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.LabelTranslated));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required)).Template("RequiredIconTemplate");
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique)).Template("UniqueIconTemplate");
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName)).Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);

        }
    }
}
