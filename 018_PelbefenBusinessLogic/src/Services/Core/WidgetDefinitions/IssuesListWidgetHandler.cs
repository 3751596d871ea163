/*
 * Serves the issues list widget by returning the chosen Filters, Sort and ViewTemplate unchanged;
 * validation accepts any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class IssuesListWidgetHandler : WidgetHandler<WidgetIssuesListParameters, WidgetIssuesListData>
    {
        public IssuesListWidgetHandler() : base("IssuesListWidget")
        {
        }

        protected override WidgetIssuesListData OnGetData(WidgetIssuesListParameters parameters)
        {
            // Uses the same parameter and data types and the same mapping as the client issues
            // list handler, so a change to those list types affects both handlers.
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
