/*
 * Configures a multi-select of IssueListInlineVM items loaded from the "AllForList" action on
 * "Issues". Each item shows its Number and submits its Id.
 */
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueMultiSelectVM : MultiSelectVM<IssueListInlineVM>
    {
        public override AjaxDataSource DataSource { get; set; } = new("AllForList", "Issues");

        public IssueMultiSelectVM(string key) : base(key)
        {
            DataTextField = "Number";
            DataValueField = "Id";
        }
    }
}
