/*
 * Describes the grid of attribute definitions for CI relations under the key
 * "GridCIRelationAttributes". Rows come through an Ajax request to the All action of
 * CIRelationAttributesController, and the columns are listed in the order the grid shows them.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation
{
    public class CIRelationAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public CIRelationAttributeDefinitionGridVM() : base("GridCIRelationAttributes")
        {

        }

        public override GridDataSource DataSource
        {
            get
            {
                // A new data source object is built on every read of this property.
                return new AjaxGridDataSource(nameof(CIRelationAttributesController.All), ControllerTraits<CIRelationAttributesController>.ControllerName);
            }
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
            // Required and Unique show as icons through named client templates. Unique starts
            // hidden but can still be shown by the user.
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required)).Template("RequiredIconTemplate");
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique)).Template("UniqueIconTemplate").Hide();
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName)).Filterable(false);
            // The last column gives only update and delete actions for each row. The flags are
            // combined bitwise.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
