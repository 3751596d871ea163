/*
 * Describes the grid "GridAssetAttributes" for attribute definitions. Its rows come from an AJAX
 * data source built from "All" and "AssetAttributes", and GetColumns lists the columns in display
 * order.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetAttributeDefinitionGridVM : GridReportVM<AttributeDefinitionVM>
    {
        public AssetAttributeDefinitionGridVM() : base("GridAssetAttributes")
        {
        }

        /// <summary>
        /// Expression-bodied, so every read of DataSource builds a new AjaxGridDataSource instance.
        /// </summary>
        public override GridDataSource DataSource
            => new AjaxGridDataSource("All", "AssetAttributes");

        /// <summary>
        /// An iterator: columns are yielded lazily in this order each time the sequence is
        /// enumerated. Using nameof ties each column to an AttributeDefinitionVM property, so a
        /// property rename breaks the build instead of the grid.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Name));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.LabelTranslated));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DictionaryDefinitionName));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataFormat));
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Required))
                .Template("RequiredIconTemplate");
            // The Unique column exists in the grid but starts hidden.
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.Unique))
                .Template("UniqueIconTemplate")
                .Hide();
            yield return new GridDataColumn(nameof(AttributeDefinitionVM.DataTypeDisplayName))
                .Filterable(false);
            // Passes the Update and Delete flags combined with bitwise OR; no other action flag is
            // set.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
