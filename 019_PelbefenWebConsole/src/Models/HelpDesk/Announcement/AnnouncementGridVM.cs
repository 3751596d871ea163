/*
 * Describes the announcements grid. Rows are read over Ajax from the All action of the
 * Announcements controller. The columns are the confirmation flag, the translated title and a CRUD
 * column.
 */
using System.Diagnostics.CodeAnalysis;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    public class AnnouncementGridVM : GridReportVM<AnnouncementVM>
    {
        public AnnouncementGridVM()
        : base("Announcements")
        {
        }
        [SuppressMessage("", "S3399")]
        public override GridDataSource DataSource => new AjaxGridDataSource(readAction: "All", readController: "Announcements");

        public override IEnumerable<GridColumn> GetColumns()
        {
            // ConfirmationRequired is a bool, so it is drawn with the shared enabled-state
            // template rather than as raw text.
            yield return new GridDataColumn("ConfirmationRequired").Template("IsEnabledTemplate");
            yield return new GridDataColumn("TitleTranslated");
            yield return new GridCrudColumn(GridCrudAction.All);
        }
    }
}
