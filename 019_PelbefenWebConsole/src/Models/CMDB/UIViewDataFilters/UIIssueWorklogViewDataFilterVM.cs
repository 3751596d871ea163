/*
 * Filter view model for issue worklogs that wraps an IssueWorklogDataFilter and forwards its
 * Filters text to it. FromFilter builds an instance around a model parsed from a stored string,
 * and GetFilterString and GetModel return that model.
 */
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UIIssueWorklogViewDataFilterVM : UIViewDataFilterVM
    {
        public IssueWorklogDataFilter model = new IssueWorklogDataFilter();

        public UIIssueWorklogViewDataFilterVM() : base(nameof(IssueWorklogDataFilter)) { }

        /// <summary>
        /// Replaces the base auto-property so the text is held on the wrapped model.
        /// </summary>
        public override string Filters {
            get { return model.Filters; }
            set { model.Filters = value; }
        }

        public static UIIssueWorklogViewDataFilterVM FromFilter(string value)
        {
            // The parsed model set in the initializer replaces the one created with the instance.
            return new UIIssueWorklogViewDataFilterVM()
            {
                model = IssueWorklogDataFilter.FromFilter(value),
            };
        }

        public override string GetFilterString() => model.GetFormattedString();

        public override DataFilter GetModel() => model;
    }
}
