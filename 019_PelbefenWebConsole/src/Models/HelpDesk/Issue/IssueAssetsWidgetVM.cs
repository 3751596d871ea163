namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Widget listing the assets of the given issue, narrowed by the filter expression passed in.
    /// </summary>
    public class IssueAssetsWidgetVM : IssueWidgetVM
    {
        public IssueAssetsWidgetVM(Guid id, string filterExpression) : base(id)
        {
            FilterExpression = filterExpression;
        }

        public string FilterExpression { get; }
    }
}
