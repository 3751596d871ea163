/*
 * Lists issues linked to an asset or configuration item, reusing the issue grid's columns.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class RelatedIssueGridVM : IssueGridVM
{
    public RelatedIssueGridVM(string key, Guid? assetId = null, Guid? ciId = null) : base(key)
    {
        DataSource = new AjaxGridDataSource("AllForGrid", "Issues", new { AssetId = assetId, CIId = ciId});
    }

    /// <summary>
    /// Every base column is kept in the same order, except the CRUD action column.
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        foreach (var original in base.GetColumns())
        {
            if (original is not GridCrudColumn)
                yield return original;
        }
    }
}
