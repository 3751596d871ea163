/*
 * Document grid used for picking documents. It drops the base grid's CRUD column, does not persist
 * grid state to the URL, and can switch off column filtering.
 */
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.Person;

public class DocumentSelectGridVM : DocumentsGridVM
{
    private bool disableFiltering;
    public DocumentSelectGridVM(string key, bool disableFiltering = false, bool deffered = false)
        : base(key)
    {
        this.disableFiltering = disableFiltering;
        Deffered = deffered;
        base.PersistStateToUrl = false;
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        foreach (GridColumn col in base.GetColumns())
        {
            // Filtering is switched off on the base grid's own column objects before they are
            // passed on.
            if (disableFiltering && col is GridDataColumn dataColumn)
            {
                dataColumn.Filterable(false);
            }

            // CRUD columns are skipped whatever the filtering flag is.
            if (col is not GridCrudColumn)
            {
                yield return col;
            }
        }
    }
}
