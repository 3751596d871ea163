/*
 * Describes the domain-controller grid. Rows of DomainControllerVM are fetched by AJAX from the
 * All action of DomainControllers and shown in three data columns. A CRUD column's actions depend
 * on the Disable flags, and it can carry one extra action button.
 */
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DomainControllerGridVM : GridReportVM<DomainControllerVM>
    {
        public bool DisableRemoval { get; set; } = true;
        public bool DisableEdit { get; set; } = true;
        public bool DisableActiveDirectories { get; set; } = true;

        public DomainControllerGridVM() : base("GridDomainControllers")
        {
            AutoFill = true;
        }

        /// <summary>
        /// The controller name comes from ControllerTraits here rather than from string
        /// replacement.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource(nameof(DomainControllersController.All), ControllerTraits<DomainControllersController>.ControllerName);

        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DomainControllerVM.Name));
            yield return new GridDataColumn(nameof(DomainControllerVM.DomainControllerAddress));
            yield return new GridDataColumn(nameof(DomainControllerVM.Username));
            // Both flags default to true, giving Read only; clearing both gives All.
            var actions = DisableRemoval ? (DisableEdit ? GridCrudAction.Read : GridCrudAction.Read | GridCrudAction.Update) : (DisableEdit ? (GridCrudAction.Read | GridCrudAction.Update) : GridCrudAction.All);
            // Once this flag is cleared, the CRUD column also gets a GridAction built from "Domain
            // Controller", "ActiveDirectories" and an icon class.
            if(DisableActiveDirectories)
            {
                yield return new GridCrudColumn(actions);
            }
            else
            {
                yield return new GridCrudColumn(actions).AddAction(
                new GridAction("Domain Controller", "ActiveDirectories", "fab fa-delicious"));
            }
            
        }
    }
}
