/*
 * Grid that lists work-log types by translated name, loaded through "GetAllForList" and
 * "WorkLogTypes". Its action column offers update and delete but no create, plus an extra
 * "addNewWorkLogType" action for adding a sub type.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLogType;

public class IssueWorkLogTypeGrid : GridReportVM<IssueWorkLogTypeVM>
{
    public IssueWorkLogTypeGrid() : base("GridIssueWorkLogType")
    {
        DataSource = new AjaxGridDataSource("GetAllForList", "WorkLogTypes", null);
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(IssueWorkLogTypeVM.NameTranslated));

        yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete)
        .AddAction(new GridAction("Add new sub worklog type", "addNewWorkLogType", "far fa-plus"));
        }
}
