/*
 * Grid of document attribute definitions that loads rows from the All action of the
 * DocumentAttributes controller with no extra route values. It has the same columns as the
 * organization attribute grid, except that the Unique column is hidden and AutoFill is not set.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.OrganizationAttribute
{
    public class DocumentAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public DocumentAttributeDefinitionGridVM() : base("GridDocumentAttributes")
        {
        }

        /// <summary>
        /// The property is expression-bodied, so each read builds a new data source object.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource(
            readAction: "All",
            readController: "DocumentAttributes",
            null,
            readData: "");

        /// <summary>
        /// Required and Unique show through icon templates, and the data type column cannot be
        /// filtered. The last column offers update and delete.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.LabelTranslated));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required)).Template("RequiredIconTemplate");
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique)).Template("UniqueIconTemplate").Hide();
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName)).Filterable(false);
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
