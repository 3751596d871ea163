/*
 * Grid report of data file imports for one module and a set of business objects. The constructor
 * stores both filters and builds an AJAX data source that reads from the All action of the
 * DataFileImport controller, passing the filters as route values. GetColumns defines the columns
 * and assigns templates to the fields that need custom rendering.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class DataFileImportGridVM : GridReportVM<DataFileImportVM>
    {
        public int Module { get; set; }
        public string BusinessObjects { get; set; }

        public DataFileImportGridVM(int module, string businessObjects) : base("GridDataFileImport")
        {
            Module = module;
            BusinessObjects = businessObjects;
            DataSource = new AjaxGridDataSource(
                "All",
                "DataFileImport",
                new
                {
                    module,
                    businessObjects
                },
                readData: "");
        }


        /// <summary>
        /// Columns are yielded in display order. Dates use the short date-time format. The
        /// templated columns cannot be filtered, and the result column also cannot be sorted. The
        /// last column offers delete plus import and download actions.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DataFileImportVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(DataFileImportVM.StartDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(DataFileImportVM.EndDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(DataFileImportVM.BusinessObject)).Template("BusinessObjectDataFileImportTemplate").Filterable(false);
            yield return new GridDataColumn(nameof(DataFileImportVM.Status)).Template("StatusDataFileImportTemplate").Filterable(false);
            yield return new GridDataColumn(nameof(DataFileImportVM.Progress)).Template("ProgressDataFileImportTemplate").Filterable(false);
            yield return new GridDataColumn(nameof(DataFileImportVM.ImportResult)).Template("DataFileImportResultTemplate").Filterable(false).Sortable(false);
            yield return new GridCrudColumn(GridCrudAction.Delete)
                .AddAction(new GridAction("Do import", "doImport", "fad fa-file-import"))
                .AddAction(new GridAction("Download", "download", "fad fa-download"));
        }
    }
}
