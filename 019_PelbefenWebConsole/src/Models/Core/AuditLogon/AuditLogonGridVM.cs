/*
 * Defines the audit logon grid under the key "AuditLogon", filling the page and loading rows
 * through an Ajax source built from "All" and "AuditLogons".
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.AuditLogon
{
    public class AuditLogonGridVM : GridReportVM<AuditLogonVM>
    {
        public AuditLogonGridVM() : base("AuditLogon")
        {
            AutoFill = true;
        }

        public override GridDataSource DataSource { get; set; } = new AjaxGridDataSource("All", "AuditLogons");

        /// <summary>
        /// Columns appear in yield order: user full name through a custom template, entered login,
        /// start time as a short date-time, IP, success and live-connection icons, then actions.
        /// The connection column can be neither filtered nor sorted.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn("User.FullName").Titled("User").Template("auditUserPersonTemplate");
            yield return new GridDataColumn("EnteredLogin");
            yield return new GridDataColumn("SessionStartTime").Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridDataColumn("IPAddress");
            yield return new GridDataColumn("IsSuccesfull").Template("RequiredIconTemplate");
            yield return new GridDataColumn("CurrentlyConnected").Filterable(false).Sortable(false).Template("RequiredIconTemplate");
            yield return new GridActionColumn();
        }
    }
}
