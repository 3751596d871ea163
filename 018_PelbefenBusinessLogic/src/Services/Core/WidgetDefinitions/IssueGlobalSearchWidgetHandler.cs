/*
 * Serves the global issue search widget by copying its interval and scope filters from the
 * parameters into the data object; validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class IssueGlobalSearchWidgetHandler : WidgetHandler<WidgetIssuesGlobalSearchParameters, WidgetIssuesGlobalSearchData>
    {
        /// <summary>
        /// The name given to the base is "IssuesGlobalSearch", without the Widget suffix that every
        /// other handler in this folder uses and with "Issues" rather than the class name's
        /// "Issue".
        /// </summary>
        public IssueGlobalSearchWidgetHandler() : base("IssuesGlobalSearch")
        {
        }

        protected override WidgetIssuesGlobalSearchData OnGetData(WidgetIssuesGlobalSearchParameters parameters)
        {
            return new WidgetIssuesGlobalSearchData()
            {
                IntervalFilter = parameters.IntervalFilter,
                ScopeFilter = parameters.ScopeFilter
            };
        }

        protected override CommandResult OnValidateParameters(WidgetIssuesGlobalSearchParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
