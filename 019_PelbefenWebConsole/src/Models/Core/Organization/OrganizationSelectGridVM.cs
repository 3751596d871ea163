/*
 * Organization grid used for picking an organization: it reuses OrganizationGridVM's columns,
 * removes the CRUD column, can turn off column filtering, and does not persist its state to the
 * URL.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;


namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class OrganizationSelectGridVM : OrganizationGridVM
    {
        List<GridDataColumn> attributeValueColumns = new List<GridDataColumn>();
        List<AttributeDefinitionDto> attributes = new List<AttributeDefinitionDto>();
        bool disableFiltering;
        /// <summary>
        /// The deffered flag is passed straight to Deffered; disableFiltering is kept for
        /// GetColumns.
        /// </summary>
        public OrganizationSelectGridVM(string key, bool disableFiltering = false, bool deffered = false) : base(key)
        {
            this.disableFiltering = disableFiltering;
            Deffered = deffered;
            this.PersistStateToUrl = false;
        }
        /// <summary>
        /// Lazily walks the base columns. With disableFiltering, each GridDataColumn gets
        /// Filterable(false) before it is yielded. Every GridCrudColumn is skipped, so the picker
        /// grid has no CRUD column.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            foreach (GridColumn c in base.GetColumns())
            {
                if (disableFiltering && c is GridDataColumn)
                    ((GridDataColumn)c).Filterable(false);
                if (!(c is GridCrudColumn))
                    yield return c;
            }

        }
    }
}
