using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// Project grid used for picking projects: a row click does not open details and grid state stays
/// out of the URL.
/// </summary>
public class ProjectSelectGridVM : GridReportVM<ProjectVM>
{
    public ProjectSelectGridVM(string key, bool disableFiltering = false) : base(key)
    {
        this.RowClickDetails = false;
        this.PersistStateToUrl = false;
        this.DisableFiltering = disableFiltering;
        this.DataSource = new AjaxGridDataSource("All", "Projects");
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        yield return new GridDataColumn(nameof(ProjectVM.Name));
        yield return new GridDataColumn(nameof(ProjectVM.Description));
    }
}
