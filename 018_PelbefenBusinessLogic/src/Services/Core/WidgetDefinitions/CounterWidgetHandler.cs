/*
 * Feeds the counter widget by mapping the chosen counter kind to a system issue status and
 * counting matching issues through the data context passed in at construction; validation accepts
 * any parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    /// <summary>
    /// Counts the issues in the system status of the counter's kind and names that kind in its
    /// details.
    /// </summary>
    public class CounterWidgetHandler : WidgetHandler<WidgetCounterParameters, WidgetCounterData>
    {
        private readonly DAOContext context;

        public CounterWidgetHandler(DAOContext context) : base("CounterWidget")
        {
            this.context = context;
        }

        protected override WidgetCounterData OnGetData(WidgetCounterParameters parameters)
        {
            // Only NewIssues has an arm, mapping to SystemIssueStatusCode.New; any other
            // CounterType value makes the switch expression throw SwitchExpressionException
            // instead of returning a count.
            var statusCode = parameters.CounterType switch
            {
                WidgetCounterParameters.WidgetCounterType.NewIssues => SystemIssueStatusCode.New,
            };
            return new WidgetCounterData()
            {
                Details = parameters.CounterType.ToString(),
                Value = context.IssueRepository.EFContext.Count(x => x.IssueStatus.SystemStatusCode == statusCode),
            };
        }

        protected override CommandResult OnValidateParameters(WidgetCounterParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
