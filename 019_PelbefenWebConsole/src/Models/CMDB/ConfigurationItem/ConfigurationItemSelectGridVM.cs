/*
 * Narrows the configuration item grid for picking items: column filters can be turned off, CRUD
 * columns are dropped, and grid state is not kept in the URL.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemSelectGridVM : ConfigurationItemGridVM
{
    private bool disableFiltering;

    public ConfigurationItemSelectGridVM(string key, bool disableFiltering = false, bool deffered = false, Guid? ciTypeId = default) : base(key, false, ciTypeId, true)
    {
        this.disableFiltering = disableFiltering;
        this.Deffered = deffered;
        this.PersistStateToUrl = false;
    }
    
    public override IEnumerable<GridColumn> GetColumns()
    {
        foreach (var column in base.GetColumns())
        {
            // Filtering is switched off on the column object before it is yielded, so the change
            // applies to the instance the base produced.
            if (this.disableFiltering && column is GridDataColumn dataColumn)
            {
                dataColumn.Filterable(false);
            }
            // CRUD columns are skipped whatever the filtering flag is.
            if (column is GridCrudColumn) continue;
            yield return column;
        }
    }
}
