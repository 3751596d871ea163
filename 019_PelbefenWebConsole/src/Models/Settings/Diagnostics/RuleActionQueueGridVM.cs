/*
 * Describes the diagnostics grid of queued rule actions, optionally narrowed by an action code.
 * The constructor fixes the data source on GetRuleActionsQueue of the Diagnostics controller.
 * GetColumns then lays out name, parameters, status, result, error and the two dates, with named
 * templates for the text columns.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings.Diagnostics
{
    public class RuleActionQueueGridVM : GridReportVM<RuleActionQueueVM>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public RuleActionQueueGridVM(int? actionCode, IStringLocalizer<SharedResource> sharedLocalizer) : base("GridRuleActionQueue")
        {
            // The anonymous object carries actionCode, which may be null, as an extra value given
            // to the data source.
            DataSource = new AjaxGridDataSource(nameof(Controllers.DiagnosticsController.GetRuleActionsQueue), nameof(Controllers.DiagnosticsController).Replace("Controller", string.Empty), new { actionCode });
            _sharedLocalizer = sharedLocalizer;
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Each text column renders through its own named template rather than the plain cell.
            yield return new GridDataColumn(nameof(RuleActionQueueVM.Name)).Template("ruleActionNameWithIconTemplate");
            yield return new GridDataColumn(nameof(RuleActionQueueVM.Parameters)).Template("ruleActionQueueParameteresTemplate");
            // Status values 0 to 3 map to the localized Created, InProgress, Executed and Error
            // labels, read from the shared localizer when the columns are enumerated.
            yield return new GridForeignColumn(nameof(RuleActionQueueVM.Status), new SelectList(new List<SelectListItem>() { new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Created"].Value, Value = "0" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_InProgress"].Value, Value = "1" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Executed"].Value, Value = "2" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Error"].Value, Value = "3" } }, "Value", "Text"));
            yield return new GridDataColumn(nameof(RuleActionQueueVM.Result)).Template("ruleActionQueueResultTemplate");
            yield return new GridDataColumn(nameof(RuleActionQueueVM.Error)).Template("ruleActionQueueErrorTemplate");
            yield return new GridDataColumn(nameof(RuleActionQueueVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(RuleActionQueueVM.ExecutedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridActionColumn();
        }
    }
}
