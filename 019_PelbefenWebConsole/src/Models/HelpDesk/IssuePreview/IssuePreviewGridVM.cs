/*
 * Configures the grid of people who previewed an issue, loading rows by AJAX for one issue and
 * titling the person column through the localizer.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePreview
{
    public class IssuePreviewGridVM : GridReportVM<IssuePreviewVM>
    {
        /// <summary>
        /// Kept from the constructor because GetColumns runs later, when the grid renders.
        /// </summary>
        private readonly IStringLocalizer localizer;

        public IssuePreviewGridVM(Guid issueId, IStringLocalizer localizer)
            : base("IssuePreviewGrid")
        {
            this.localizer = localizer;
            AutoFill = true;
            Unlocked = true;
            DataSource = new AjaxGridDataSource("GetIssuePreviewForGrid", "Issues", new { issueId });
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The column binds the nested Person.FullName path, takes its header from the "Person"
            // resource, and renders through a link template.
            yield return new GridDataColumn("Person.FullName").Titled(localizer["Person"].Value).Template("issuePreviewPersonFullNameLinkTemplate");
            yield return new GridDataColumn("LastPreview").Format(GridDataColumnFormat.ShortDateTime);
        }
    }
}
