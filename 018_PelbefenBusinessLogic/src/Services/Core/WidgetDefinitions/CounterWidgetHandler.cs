using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    /// <summary>
    /// Returns fixed values and ignores its parameters, so every counter shows the same text and
    /// the same number.
    /// </summary>
    public class CounterWidgetHandler : WidgetHandler<WidgetCounterParameters, WidgetCounterData>
    {
        public CounterWidgetHandler() : base("CounterWidget")
        {
        }

        protected override WidgetCounterData OnGetData(WidgetCounterParameters parameters)
        {
            return new WidgetCounterData()
            {
                Details = "Hello - test",
                Value = 123,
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
