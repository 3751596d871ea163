/*
 * Defines the conditional group grid: its id, an AJAX data source that carries the optional module
 * and markWindowMode = true, and the columns shown for each UserConditionalGroupVM.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup
{
    public class UserConditionalGroupGridVM : GridReportVM<UserConditionalGroupVM>
    {
        public UserConditionalGroupGridVM(MHModule? module) : base("GridUserConditionalGroup")
        {
            Module = module;
            DataSource = new AjaxGridDataSource("All", "UserConditionalGroups", new { module, markWindowMode = true }, "");
        }

        public MHModule? Module { get; set; }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Columns are produced lazily on each enumeration, and nameof keeps the column names
            // tied to the view model properties.
            yield return new GridDataColumn(nameof(UserConditionalGroupVM.Name));
            yield return new GridDataColumn(nameof(UserConditionalGroupVM.Description));
            yield return new GridDataColumn(nameof(UserConditionalGroupVM.CheckMode)).Template("userConditionalGroupCheckModeTemplate")
                .Filterable(false);
            // ConditionsDisplay is computed by joining condition names, and its column turns off
            // both filtering and sorting.
            yield return new GridDataColumn(nameof(UserConditionalGroupVM.ConditionsDisplay)).Filterable(false).Sortable(false);
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
