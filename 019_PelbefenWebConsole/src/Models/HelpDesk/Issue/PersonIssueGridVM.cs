/*
 * Person-specific issue grid. It auto-fills, and when given a reporter it disables removal and
 * details edit. It then reads rows from Issues/AllForGrid, filtered by that reporterId.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class PersonIssueGridVM : IssueGridVM
    {
        public PersonIssueGridVM() : base("GridPersonIssues")
        {
            AutoFill = true;
        }

        public PersonIssueGridVM(Guid reporterId) : base("GridPersonIssues")
        {
            AutoFill = true;
            DisableRemoval = true;
            DisableDetailsEdit = true;
            DataSource = new AjaxGridDataSource(readAction: "AllForGrid", readController: "Issues", routeData: new { reporterId });
        }
    }
}
