/*
 * Builds the two lists of navigation tiles for the CMDB area from the current user's permissions.
 * The constructor checks one permission per tile for the main list, in the order the tiles are
 * added, and one permission for the whole data-source list. Each tile carries a Font Awesome icon
 * class, the same colour, a localized label in upper case and the controller and action it links
 * to. Both lists are filled once here and cannot be replaced from outside.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using System.Collections.Generic;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.CMDB
{
    /// <summary>
    /// Plain holder built completely in its constructor; it needs a localizer and the
    /// ClaimsPrincipal of the request and keeps no other state.
    /// </summary>
    public class CMDBNavigationVM
    {
        /// <summary>
        /// Tiles for CMDB configuration pages; empty when the user holds none of the matching
        /// permissions.
        /// </summary>
        public List<NavigationBlockVM> CmdbBlocks { get; private set; }

        /// <summary>
        /// Tiles for data-source pages; it holds either none or all five of them, since a single
        /// permission governs the set.
        /// </summary>
        public List<NavigationBlockVM> CmdbDataSourceBlocks { get; private set; }

        /// <summary>
        /// Both lists are created first so callers get empty lists, not null, when no permission
        /// matches. Localizer keys are the English labels, and the localized Value is upper-cased
        /// after lookup, so the resource text itself can stay in normal case.
        /// </summary>
        public CMDBNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            CmdbBlocks = new List<NavigationBlockVM>();

            CmdbDataSourceBlocks = new List<NavigationBlockVM>();

            // Each check stands alone, so a user may get any subset of these tiles, and the order
            // of the if blocks fixes the order of the list.
            if (user.HasPermission(PermissionCode.FullAccessToCITypes))
            {
                // Only this tile passes route data: an anonymous object whose awaiableFor member
                // is set to AssetCIType.Asset, so the Index action is reached with that value.
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-book",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["CI types"].Value.ToUpper(),
                    ControllerName = "AssetCITypes",
                    ControllerActionName = "Index",
                    RouteData = new { awaiableFor = Pelbefen.Shared.AssetCIType.Asset }
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToConfigurationItems))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-th-large",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration items"].Value.ToUpper(),
                    ControllerName = "ConfigurationItems",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToCIRelations))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-repeat-alt",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration items relations"].Value.ToUpper(),
                    ControllerName = "CIRelations",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToAttributes))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-th",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["CI - attributes"].Value.ToUpper(),
                    ControllerName = "CIAttributes",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToCIRelationTypes))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-book",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["CI Relation types"].Value.ToUpper(),
                    ControllerName = "CIRelationTypes",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToCIRelationAttributes))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "far fa-link",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["CI Relations - attributes"].Value.ToUpper(),
                    ControllerName = "CIRelationAttributes",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToCIRelationForms))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fad fa-file-spreadsheet",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["CI Relations - forms"].Value.ToUpper(),
                    ControllerName = "CIRelationFormDefinitions",
                    ControllerActionName = "Index"
                });
            }
            if (user.HasPermission(PermissionCode.FullAccessToCMDBConfiguration))
            {
                CmdbBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fad fa-cog",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration"].Value.ToUpper(),
                    ControllerName = "ConfigurationCMDB",
                    ControllerActionName = "Index"
                });
            }
            
            // One permission unlocks all five data-source tiles at once; without it none are
            // added, and there is no check per tile.
            if (user.HasPermission(PermissionCode.FullAccessToCMDBDataSources))
            {
                CmdbDataSourceBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fab fa-windows",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Windows Agents"].Value.ToUpper(),
                    ControllerName = "WindowsAgents",
                    ControllerActionName = "Index"
                });

                CmdbDataSourceBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-folder-tree",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Directory Service"].Value.ToUpper(),
                    ControllerName = "ActiveDirectories",
                    ControllerActionName = "Index"
                });
                CmdbDataSourceBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa fa-tv",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Directory Service - workstations"].Value.ToUpper(),
                    ControllerName = "DirectoryServiceWorkstations",
                    ControllerActionName = "Index"
                });
                CmdbDataSourceBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fas fa-tv",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Network hosts"].Value.ToUpper(),
                    ControllerName = "NetworkHosts",
                    ControllerActionName = "Index"
                });
                // Last data-source tile; the order of the Add calls here sets the order of
                // CmdbDataSourceBlocks.
                CmdbDataSourceBlocks.Add(new NavigationBlockVM()
                {
                    Icon = "fa fa-sync",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Synchronization configuration"].Value.ToUpper(),
                    ControllerName = "DataSourceSynchronizationConfig",
                    ControllerActionName = "Index"
                });
            }
        }
    }
}
