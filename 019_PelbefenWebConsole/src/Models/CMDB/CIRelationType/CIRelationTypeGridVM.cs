/*
 * Defines the main grid of CI relation types. It shows translated names, the description and an
 * access permission column with full CRUD actions, and loads rows by Ajax with no extra
 * parameters.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeGridVM : GridReportVM<CIRelationTypeVM>
    {
        public CIRelationTypeGridVM() : base("GridCIRelationTypes")
        {
        }

        public override GridDataSource DataSource => new AjaxGridDataSource("All", "CIRelationTypes", null, "");

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("NameTranslated");
            yield return new GridDataColumn("InverseNameTranslated");
            yield return new GridDataColumn("Description");
            // The bool AccessPermissionType is rendered through the
            // CIRelationTypeAccessPermissionTypeTemplate template rather than as raw text.
            yield return new GridDataColumn("AccessPermissionType").Template("CIRelationTypeAccessPermissionTypeTemplate");
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
