/*
 * Serves the announcement widget: its data is the Title and Message taken unchanged from the
 * widget's parameters, and its validation accepts every parameter set.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class AnnouncementWidgetHandler : WidgetHandler<WidgetAnnouncementParameters, WidgetAnnouncementData>
    {
        public AnnouncementWidgetHandler() : base("AnnouncementWidget")
        {
        }

        /// <summary>
        /// Copies both fields as they are, with no trimming, defaults or null checks, so null field
        /// values pass through as null.
        /// </summary>
        protected override WidgetAnnouncementData OnGetData(WidgetAnnouncementParameters parameters)
        {
            return new WidgetAnnouncementData()
            {
                Message = parameters.Message,
                Title = parameters.Title
            };
        }

        /// <summary>
        /// Returns a new OK result on each call, whatever the parameters hold.
        /// </summary>
        protected override CommandResult OnValidateParameters(WidgetAnnouncementParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
