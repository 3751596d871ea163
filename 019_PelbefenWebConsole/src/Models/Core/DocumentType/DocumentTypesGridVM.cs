/*
 * Grid model listing document types, loaded by AJAX from the DocumentTypes All action with
 * AutoFill switched on.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.DocumentType
{
    public class DocumentTypesGridVM : GridReportVM<DocumentTypeVM>
    {
        public DocumentTypesGridVM() : base("GridDocumentTypes")
        {
            this.AutoFill = true;
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "DocumentTypes");
        /// <summary>
        /// Shows the name with an icon template, the mask and the last auto number, and adds an
        /// update/delete column. The barcode and reference-number masks and their counters are
        /// defined as hidden columns.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("Name").Template("IconWithNameTemplate").MinWidth(200);
            yield return new GridDataColumn("Mask").MinWidth(200);
            yield return new GridDataColumn("BarcodeMask").Hide();
            yield return new GridDataColumn("ReferenceNumberMask").Hide();
            yield return new GridDataColumn("LastAutoNumber");
            yield return new GridDataColumn("LastAutoNumberBarcode").Hide();
            yield return new GridDataColumn("LastAutoNumberReferenceNumber").Hide();
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
