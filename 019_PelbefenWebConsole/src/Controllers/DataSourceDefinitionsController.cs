/*
 * Builds the data source definitions settings page, which holds three grids: domain controllers,
 * network definitions and database connections. Index first checks access. It then sets each
 * grid's edit and removal flags, plus the active directories flag for domain controllers, from the
 * user's permissions. Finally it awaits the inherited InitializedGridReport on each grid in turn
 * and renders the view.
 */
using AutoMapper;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Services;
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;

namespace Pelbefen.Web.Console.Controllers
{
    public class DataSourceDefinitionsController : BaseHorizonController
    {
        public DataSourceDefinitionsController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
        }

        [MarkedAsSecured("This action is secured intrnally.")]
        public async Task<IActionResult> Index()
        {
            // Forbid ends the request unless the user holds FullAccessToDataSourceDefinitions, so
            // nothing below runs for users without it.
            if (!User.HasPermission(PermissionCode.FullAccessToDataSourceDefinitions) && !User.HasPermission(PermissionCode.FullAccessToDataSourceDefinitions) && !User.HasPermission(PermissionCode.FullAccessToDataSourceDefinitions))
                return Forbid();

            DataSourceDefinitionListVM model = new DataSourceDefinitionListVM();
            model.DomainControllerGrid = new DomainControllerGridVM();
            // Each flag is the inverse of a permission, so a user lacking the matching permission
            // sees that grid action disabled.
            model.DomainControllerGrid.DisableEdit = !User.HasPermission(PermissionCode.PossibilityToEditDomianController);
            model.DomainControllerGrid.DisableRemoval = !User.HasPermission(PermissionCode.PossibilityToRemoveDomainController);
            model.DomainControllerGrid.DisableActiveDirectories = !User.HasPermission(PermissionCode.AccessToPreviewDomianControllersList);

            model.NetworkDefinitionGrid = new NetworkDefinitionGridVM();
            model.NetworkDefinitionGrid.DisableEdit = !User.HasPermission(PermissionCode.PossibilityToEditNetworkDefinitions);
            model.NetworkDefinitionGrid.DisableRemoval = !User.HasPermission(PermissionCode.PossibilityToRemoveNetworkDefinitions);

            model.DatabaseConnectionGrid = new DatabaseConnectionGridVM();
            model.DatabaseConnectionGrid.DisableEdit = !User.HasPermission(PermissionCode.PossibilityToEditDatabaseConnection);
            model.DatabaseConnectionGrid.DisableRemoval = !User.HasPermission(PermissionCode.PossibilityToRemoveDatabaseConnection);

            // Called only after every Disable flag is set, so each grid reaches
            // InitializedGridReport already configured.
            await InitializedGridReport<DomainControllerGridVM>(model.DomainControllerGrid);
            await InitializedGridReport<NetworkDefinitionGridVM>(model.NetworkDefinitionGrid);
            await InitializedGridReport<DatabaseConnectionGridVM>(model.DatabaseConnectionGrid);

            return View(model);
        }
    }
}
