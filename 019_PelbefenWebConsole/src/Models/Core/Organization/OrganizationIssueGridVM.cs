/*
 * Sets up the issue grid under the key GridOrganizationIssues with auto-fill on. Given an
 * organization id, it lists only issues whose reporter organization matches that id and allows
 * scrolling inside a tab strip.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization
{
    using System.Security.Claims;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
    using Pelbefen.Shared;

    public class OrganizationIssueGridVM : IssueGridVM
    {
        /// <summary>
        /// Keeps the inherited data source, so no organization filter is applied.
        /// </summary>
        public OrganizationIssueGridVM() : base("GridOrganizationIssues")
        {
            this.AutoFill = true;
        }


        public OrganizationIssueGridVM(
            Guid? organizationId) : base("GridOrganizationIssues")
        {
            this.AutoFill = true;
            this.EnableScrollInTabStrip = true;
            this.DataSource = new AjaxGridDataSource("AllForGrid", "Issues",
                new { reporterOrganizationId = organizationId }, "");
        }
    }
}
