/*
 * Serves the client shortcuts widget: main and sub text, a background image resource id, flags to
 * hide the search panel and show issue types, and font size and bold settings for category names
 * and descriptions. All of these are copied from the parameters, and validation accepts any
 * parameters.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public class ClientShortcutsWidgetHandler : WidgetHandler<WidgetClientShortcutsParameters, WidgetClientShortcutsData>
    {
        public ClientShortcutsWidgetHandler() : base("ClientShortcutsWidget")
        {
        }

        protected override WidgetClientShortcutsData OnGetData(WidgetClientShortcutsParameters parameters)
        {
            // No range check is made on the pixel font sizes, since OnValidateParameters returns
            // OK unconditionally; whatever value was stored reaches the data object.
            return new WidgetClientShortcutsData()
            {
                MainText = parameters.MainText,
                SubText = parameters.SubText,
                BackgroundImageResourceId = parameters.BackgroundImageResourceId,
                HideSearchPanel = parameters.HideSearchPanel
                ,
                ShowIssueTypes = parameters.ShowIssueTypes
                ,
                CategoryNameFontSizePx = parameters.CategoryNameFontSizePx,
                CategoryNameFontBold = parameters.CategoryNameFontBold,
                CategoryDescFontSizePx = parameters.CategoryDescFontSizePx,
                CategoryDescFontBold = parameters.CategoryDescFontBold
            };
        }

        protected override CommandResult OnValidateParameters(WidgetClientShortcutsParameters parameters)
        {
            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
