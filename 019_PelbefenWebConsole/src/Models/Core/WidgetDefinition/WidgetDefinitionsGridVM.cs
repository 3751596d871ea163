/*
 * Grid model for the widget definition list, named GridWidgetDefinitions, which loads its rows by
 * Ajax from the All action of WidgetDefinitions. The columns, in order, are the translated type
 * (not filterable), the translated title, and then the update and delete actions.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetDefinitionsGridVM: GridReportVM<WidgetDefinitionVM>
    {
        public WidgetDefinitionsGridVM() : base("GridWidgetDefinitions")
        {
            DataSource = new AjaxGridDataSource("All", "WidgetDefinitions");
        }

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(WidgetDefinitionVM.TypeTranslated)).Filterable(false);
            yield return new GridDataColumn(nameof(WidgetDefinitionVM.TitleTranslated));
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
