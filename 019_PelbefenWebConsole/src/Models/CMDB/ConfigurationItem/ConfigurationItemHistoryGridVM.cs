/*
 * Describes the change-history grid for one configuration item. The constructor points the data
 * source at GetConfigurationItemHistoryForGrid with the item id as a request value, and builds a
 * localized list of change types. GetColumns uses that list to show the Type column as text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemHistoryGridVM : GridReportVM<ConfigurationItemHistoryVM>
    {
        public SelectList AvalaibleTypes { get; set; }
        public ConfigurationItemHistoryGridVM(Guid id, IStringLocalizer localizer) : base("ConfigurationItemHistoryGrid")
        {
            // The id is passed as an anonymous object, so each grid request carries the item id.
            DataSource = new AjaxGridDataSource(nameof(ConfigurationItemsController.GetConfigurationItemHistoryForGrid), ControllerTraits<ConfigurationItemsController>.ControllerName, new { id });
            // Values "0", "1" and "2" are paired with the localized Create, Update and Delete
            // labels. The foreign column shows the label whose Value matches a row's Type. The
            // list is built here, before GetColumns can run.
            AvalaibleTypes = new SelectList
                (
                    new List<SelectListItem>
                    {
                        new SelectListItem(){ Text = localizer["Create"].Value, Value = "0"},
                        new SelectListItem(){ Text = localizer["Update"].Value, Value = "1"},
                        new SelectListItem(){ Text = localizer["Delete"].Value, Value = "2"}
                    },
                "Value",
                "Text"
                );
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            // The minimum width of 20 and the template apply only to the Type column.
            yield return new GridForeignColumn(nameof(ConfigurationItemHistoryVM.Type), this.AvalaibleTypes).MinWidth(20).Template("HistoryTypeTemplate");
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.Title));
            // Subtitle is sent with each row but hidden until the user shows it.
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.Subtitle)).Hide();
            // The old and new values share one template.
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.OldValueText)).Template("HistoryTextTemplate");
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.NewValueText)).Template("HistoryTextTemplate");
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.Date)).Template("HistoryDateTimeTemplate");
            yield return new GridDataColumn(nameof(ConfigurationItemHistoryVM.Author));
        }
    }

}
