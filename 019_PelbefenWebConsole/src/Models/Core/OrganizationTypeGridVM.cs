/*
 * Configures the organization type grid. Rows are fetched by Ajax from the All action of
 * OrganizationTypesController. They are shown as name and description columns plus per-row update
 * and delete actions, without row checkboxes.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core
{
    public class OrganizationTypeGridVM : GridReportVM<OrganizationTypeVM>
    {
        public OrganizationTypeGridVM() : base("GridOrganizationTypes")
        {
            AutoFill = true;
        }
        
        /// <summary>
        /// A new data source object is built on every read of this property.
        /// </summary>
        public override GridDataSource DataSource { get => new AjaxGridDataSource(nameof(Pelbefen.Web.Console.Controllers.OrganizationTypesController.All), ControllerTraits<Pelbefen.Web.Console.Controllers.OrganizationTypesController>.ControllerName, null, "");}
        
        public override bool Checkboxes => false;
        
        public override IEnumerable<GridColumn> GetColumns()
        {   
            yield return new GridDataColumn(nameof(OrganizationTypeVM.Name)).MinWidth(400).Template("organizationTypeNameTemplate");
            yield return new GridDataColumn(nameof(OrganizationTypeVM.Description)).MinWidth(200);
            // Create is not among the flags, so rows can be edited or removed from this column but
            // not added.
            yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
        }
    }
}
