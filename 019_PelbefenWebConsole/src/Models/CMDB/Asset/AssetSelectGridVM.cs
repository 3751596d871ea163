/*
 * Adapts the asset grid for use as a picker. The constructor passes fixed arguments to AssetGridVM
 * and keeps grid state out of the URL. GetColumns lazily rewrites the base column list: it can
 * switch off filtering on data columns, swaps details columns for plain data columns with the same
 * name and title, and drops CRUD columns.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.CostCenter;
using Pelbefen.Web.Console.Models.Core.LocationStructure;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Microsoft.AspNetCore.Mvc.Localization;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class AssetSelectGridVM : AssetGridVM
    {
        /// <summary>
        /// Set once in the constructor and read again on every enumeration of GetColumns.
        /// </summary>
        readonly bool disableFiltering;

        public AssetSelectGridVM(string key, bool isAgent, bool disableFiltering = false, bool deffered = false, bool onlyInWarehouse = false, bool? assigned = null, bool? agentable = null) : base(isAgent, key, false, null, null, null, onlyInWarehouse, null, null, assigned, agentable)
        {
            this.disableFiltering = disableFiltering;
            this.Deffered = deffered;
            PersistStateToUrl = false;
        }
        public override IEnumerable<GridColumn> GetColumns()
        {
            foreach (var column in base.GetColumns())
            {
                if (disableFiltering)
                {
                    if(column is GridDataColumn dataColumn)
                    {
                        // Filterable(false) changes the base column object itself before it is
                        // yielded.
                        dataColumn.Filterable(false);
                    }
                }

                if(column is GridDetailsColumn detailsColumn)
                {
                    // The new column yielded here is never passed to Filterable(false), whatever
                    // disableFiltering holds.
                    yield return new GridDataColumn(detailsColumn.Name).Titled(detailsColumn.Title);
                    continue;
                }

                // CRUD columns are dropped so rows cannot be edited from a picker; a details
                // column never reaches this check, as only its replacement is yielded.
                if (column is not GridCrudColumn)
                {
                    yield return column;
                }
            }
        }

    }
}
