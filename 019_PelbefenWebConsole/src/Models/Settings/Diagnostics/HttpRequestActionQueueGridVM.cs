/*
 * Describes the diagnostics grid of queued HTTP request actions. Its data source points at
 * GetHttpRequestActionQueue on the Diagnostics controller and is set once in the constructor.
 * GetColumns turns enum and status numbers into readable text through foreign columns, attaches
 * copy and error templates to long text columns, and formats the two dates. The shared localizer
 * is kept so status labels are looked up only when the columns are enumerated.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings.Diagnostics
{
    public class HttpRequestActionQueueGridVM : GridReportVM<HttpRequestActionQueueVM>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

        public HttpRequestActionQueueGridVM(IStringLocalizer<SharedResource> sharedLocalizer) : base("HttpRequestActionQueueGrid")
        {
            // Stripping "Controller" from "DiagnosticsController" leaves "Diagnostics".
            DataSource = new AjaxGridDataSource(nameof(Controllers.DiagnosticsController.GetHttpRequestActionQueue), nameof(Controllers.DiagnosticsController).Replace("Controller", string.Empty));
            _sharedLocalizer = sharedLocalizer;
            // Clicking a row does not select it in this grid.
            SelectRowOnClick = false;
        }

        /// <summary>
        /// Each enumeration builds fresh SelectLists and reads the localizer again, so labels
        /// follow the culture in effect when the columns are enumerated.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.Name));
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.RequestUrl));
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.Content));
            // Value is the enum's integer as a string and Text is its name, so a stored number
            // maps back to its member name. Only the five listed methods get a label.
            yield return new GridForeignColumn(nameof(HttpRequestActionQueueVM.HttpMethodType), new SelectList(new List<SelectListItem>()
            {
                new SelectListItem() {Text = HttpMethodType.Get.ToString(), Value = ((int)HttpMethodType.Get).ToString()},
                new SelectListItem() {Text = HttpMethodType.Post.ToString(), Value = ((int)HttpMethodType.Post).ToString()},
                new SelectListItem() {Text = HttpMethodType.Put.ToString(), Value = ((int)HttpMethodType.Put).ToString()},
                new SelectListItem() {Text = HttpMethodType.Delete.ToString(), Value = ((int)HttpMethodType.Delete).ToString()},
                new SelectListItem() {Text = HttpMethodType.Patch.ToString(), Value = ((int)HttpMethodType.Patch).ToString()},
            }, "Value", "Text"));
            // The same mapping, applied to the five authorization types.
            yield return new GridForeignColumn(nameof(HttpRequestActionQueueVM.AuthorizationType), new SelectList(new List<SelectListItem>()
            {
                new SelectListItem() {Text = HttpRequestAuthType.NoAuth.ToString(), Value = ((int)HttpRequestAuthType.NoAuth).ToString()},
                new SelectListItem() {Text = HttpRequestAuthType.Basic.ToString(), Value = ((int)HttpRequestAuthType.Basic).ToString()},
                new SelectListItem() {Text = HttpRequestAuthType.Bearer.ToString(), Value = ((int)HttpRequestAuthType.Bearer).ToString()},
                new SelectListItem() {Text = HttpRequestAuthType.Webcon.ToString(), Value = ((int)HttpRequestAuthType.Webcon).ToString()},
                new SelectListItem() {Text = HttpRequestAuthType.Pelbefen.ToString(), Value = ((int)HttpRequestAuthType.Pelbefen).ToString()},
            }, "Value", "Text"));
            // Both columns use the copy template, and the parameters column gets a default width
            // of 250.
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.Headers)).Template("pelbefenCellCopyTemplate");
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.AuthorizationParameters)).Template("pelbefenCellCopyTemplate").DefaultColumnWidth(250);
            // Status values 0 to 3 map to the localized Created, InProgress, Executed and Error
            // labels, the same keys RuleActionQueueGridVM uses.
            yield return new GridForeignColumn(nameof(HttpRequestActionQueueVM.Status), new SelectList(new List<SelectListItem>() { new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Created"].Value, Value = "0" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_InProgress"].Value, Value = "1" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Executed"].Value, Value = "2" }, new SelectListItem() { Text = _sharedLocalizer["RuleActionQueue_Error"].Value, Value = "3" } }, "Value", "Text"));
            // Result and Error get a default width of 400; Error also renders through the error
            // template.
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.Result)).DefaultColumnWidth(400);
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.Error)).Template("ruleActionQueueErrorTemplate").DefaultColumnWidth(400);
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.ExecutionTimeInSeconds));
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.ExecutedDate)).Format(GridDataColumnFormat.ShortDateTime);
            // The column is emitted but hidden, so DisableSSL stays in the grid's column set
            // without being shown.
            yield return new GridDataColumn(nameof(HttpRequestActionQueueVM.DisableSSL)).Hide();
            yield return new GridActionColumn();
        }
    }
}
