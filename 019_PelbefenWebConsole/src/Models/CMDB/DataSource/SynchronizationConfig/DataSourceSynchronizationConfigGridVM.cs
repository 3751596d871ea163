/*
 * Grid of synchronization configurations. Rows of DataSourceSynchronizationConfigVM come from an
 * Ajax source built from the names All and DataSourceSynchronizationConfig. Name and IsActive are
 * drawn through client templates, Description is plain text, and a CRUD column is added last.
 */
using Pelbefen.Web.Console.Models.Common;
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceSynchronizationConfigGridVM : GridReportVM<DataSourceSynchronizationConfigVM>
    {
        public DataSourceSynchronizationConfigGridVM() : base("GridDataSourceSynchronizationConfig")
        {

        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "DataSourceSynchronizationConfig");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DataSourceSynchronizationConfigVM.Name)).Template("DataSourceSyncConfigNameTemplate");
            yield return new GridDataColumn(nameof(DataSourceSynchronizationConfigVM.IsActive)).Template("ActiveIconTemplate");
            yield return new GridDataColumn(nameof(DataSourceSynchronizationConfigVM.Description));
            // Update and Delete are combined into one value with |, so each row gets both actions.
            // Unlike the host grid, no Read action is added.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);

        }
    }
}
