/*
 * Configures the notification templates grid. Rows are loaded through an AJAX source given
 * "AllForGrid" and "NotificationTemplates", and the grid is identified as
 * "GridNotificationTemplates". GetColumns yields the columns lazily in display order.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    public class NotificationTemplateGridVM : GridReportVM<NotificationTemplateVM>
    {
        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("AllForGrid", "NotificationTemplates");
        public NotificationTemplateGridVM() : base("GridNotificationTemplates") { }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // Name renders through the client template notificationTemplateNameWithIconTemplate,
            // not as plain text, with a 350 minimum width.
            yield return new GridDataColumn(nameof(NotificationTemplateVM.Name)).MinWidth(350).Template("notificationTemplateNameWithIconTemplate");
            yield return new GridDataColumn(nameof(NotificationTemplateVM.Description)).MinWidth(350);
            // The flags are OR-combined, so one column offers both update and delete actions.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
