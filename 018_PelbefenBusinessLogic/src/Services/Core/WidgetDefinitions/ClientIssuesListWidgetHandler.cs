/*
 * Serves the client-side issues list widget by handing back the list's Filters, Sort and
 * ViewTemplate exactly as they are set in its parameters; validation accepts every parameter set.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class ClientIssuesListWidgetHandler : WidgetHandler<WidgetIssuesListParameters, WidgetIssuesListData>
    {
        public ClientIssuesListWidgetHandler() : base("ClientIssuesListWidget")
        {
        }

        protected override WidgetIssuesListData OnGetData(WidgetIssuesListParameters parameters)
        {
            // Same mapping as the issues list handler, which shares these parameter and data
            // types; the two differ only in the name given to the base class.
            return new WidgetIssuesListData()
            {
                Filters = parameters.Filters,
                Sort = parameters.Sort,
                ViewTemplate = parameters.ViewTemplate,
            };
        }

        protected override CommandResult OnValidateParameters(WidgetIssuesListParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
