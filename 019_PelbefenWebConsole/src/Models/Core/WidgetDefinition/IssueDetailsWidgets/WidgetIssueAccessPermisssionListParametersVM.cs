/*
 * Parameters for the issue access permission list panel. An instance is built either empty, with
 * its PanelType fixed, or from JSON that supplies PanelType and the custom attribute flag.
 */
using Newtonsoft.Json;

using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets
{


    public class WidgetIssueAccessPermisssionListParametersVM : WidgetIssueDetailsPanelParametersVM
    {
        public WidgetIssueAccessPermisssionListParametersVM() : base()
        {
            this.PanelType = IssuePanelType.IssueAccessPermissionList;
        }

        public WidgetIssueAccessPermisssionListParametersVM(string _parmas) : base()
        {
            WidgetIssueAccessPermisssionListParametersVM paramsDto =
             JsonConvert.DeserializeObject<WidgetIssueAccessPermisssionListParametersVM>(_parmas);
            this.PanelType = paramsDto.PanelType;
            this.ShowIssueCustomAttributes = paramsDto.ShowIssueCustomAttributes;
        }

        /// <summary>
        /// Stays null when its source does not set it, because no default is applied here.
        /// </summary>
        public bool? ShowIssueCustomAttributes { get; set; }

    }
}
