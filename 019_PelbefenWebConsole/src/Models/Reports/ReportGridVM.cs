/*
 * Defines the reports grid for one module and an optional business object. It shows name and
 * description columns plus a column for all CRUD actions.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;


namespace Pelbefen.Web.Console.Models.Reports;

public class ReportGridVM : GridReportVM<ReportDefinitionVM>
{

    public ChartReportModule Module;
    public int? BusinessObject;

    public ReportGridVM(ChartReportModule module, int? businessObject) : base("ReportsGrid")
    {
        this.Module = module;
        this.BusinessObject = businessObject;

        // Module and business object are passed to the data source in an anonymous object
        // alongside "All" and "Reports".
        DataSource = new AjaxGridDataSource("All", "Reports", new {module, businessObject});
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(ReportDefinitionVM.NameTranslated)).Template("ReportNameTemplate");
        yield return new GridDataColumn(nameof(ReportDefinitionVM.Description));
        yield return new GridCrudColumn(GridCrudAction.All);
    }
}
