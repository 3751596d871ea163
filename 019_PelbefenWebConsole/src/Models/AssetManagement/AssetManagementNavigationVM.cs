/*
 * Builds the asset management navigation tiles for the signed-in user. The constructor tests one
 * permission per tile and appends the tile only when the user holds that permission. The tiles
 * therefore appear in the order of the checks, and a user with none of the permissions gets an
 * empty list. Each tile's text comes from the localizer and is upper-cased, and all tiles share
 * the same icon colour.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Resources;
using Microsoft.Extensions.Localization;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.AssetManagement
{
    public class AssetManagementNavigationVM
    {

        /// <summary>
        /// Filled only by the constructor. The private setter stops outside code from replacing the
        /// list, but the list contents can still be changed.
        /// </summary>
        public List<NavigationBlockVM> AMBlocks { get; private set; }
        public List<NavigationBlockVM> AMDataSourceBlocks { get; private set; }
        /// <summary>
        /// Both lists are created before any permission check, so neither is null even when the
        /// user holds none of the permissions.
        /// </summary>
        public AssetManagementNavigationVM (IStringLocalizer localizer, ClaimsPrincipal user) {

            AMBlocks = new List<NavigationBlockVM>();
            AMDataSourceBlocks = new List<NavigationBlockVM>();

            // The asset types tile depends on the issue type list permission. It routes to
            // AssetCITypes Index with typeId set to AssetCIType.Asset.
            if (user.HasPermission(PermissionCode.AccessToPreviewIssueTypeList)) {
                AMBlocks.Add(new NavigationBlockVM { Icon = "fas fa-book", IconColor = new RGB(185, 19, 105), Text = localizer["Asset types"].Value.ToUpper(), ControllerName = "AssetCITypes", ControllerActionName = "Index", RouteData = new { typeId = AssetCIType.Asset }
                });
            }

            // The Assets tile depends on the mobile device agents list permission.
            if (user.HasPermission(PermissionCode.AccessToPreviewMobileDeviceAgentsList)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fas fa-th-large",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Assets"].Value.ToUpper(),
                    ControllerName = "Assets",
                    ControllerActionName = "Index"
                });
            }

            // The attributes tile opens AssetAttributes Index with no route values.
            if (user.HasPermission(PermissionCode.AccessToPreviewAttributeList)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fas fa-th",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Assets - attributes"].Value.ToUpper(),
                    ControllerName = "AssetAttributes",
                    ControllerActionName = "Index"
                });
            }

            // Rules and Actions pass MHModule.AssetManagement as moduleId, which scopes those
            // shared pages to this module.
            if (user.HasPermission(PermissionCode.AccessToPreviewManagementRuleDefinitionList)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fad fa-project-diagram",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Rules"].Value.ToUpper(),
                    ControllerName = "RuleDefinitions",
                    ControllerActionName = "Index",
                    RouteData = new { moduleId = MHModule.AssetManagement }
                });
            }
            // The Actions tile depends on the view definition edit permission, not on the rule
            // definition permission checked just above.
            if (user.HasPermission(PermissionCode.PossibilityToEditViewDefinitions)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "far fa-location",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Actions"].Value.ToUpper(),
                    ControllerName = "RuleActionDefinitions",
                    ControllerActionName = "Index",
                    RouteData = new { moduleId = MHModule.AssetManagement }
                });
            }

            // Reports passes ChartReportModule.CMDB as moduleId, a different enum from the
            // MHModule value used by Rules and Actions.
            if (user.HasPermission(PermissionCode.AccessToPreviewReportsList)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fad fa-chart-bar",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Reports"].Value.ToUpper(),
                    ControllerName = "Reports",
                    ControllerActionName = "Index",
                    RouteData = new { moduleId = ChartReportModule.CMDB }
                });
            }

            // The Protocols tile opens ProtocolDefinitions Index without a module route value.
            if (user.HasPermission(PermissionCode.AccessToPreviewAssetRelatedProtocolsList)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fad fa-file-signature",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Protocols"].Value.ToUpper(),
                    ControllerName = "ProtocolDefinitions",
                    ControllerActionName = "Index"
                });
            }
            // The data file import tile and the configuration tile below each need a full-access
            // permission rather than a preview one.
            if (user.HasPermission(PermissionCode.FullAccessToAssetDataFileImports)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fa fa-file-import",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Data files import"].Value.ToUpper(),
                    ControllerName = "DataFileImport",
                    ControllerActionName = "Index"
                });
            }

            // The label is upper-cased with the current culture, so the displayed text can differ
            // between cultures for some letters.
            if (user.HasPermission(PermissionCode.FullAccessToCMDBConfiguration)) {
                AMBlocks.Add(new NavigationBlockVM {
                    Icon = "fas fa-cogs",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration"].Value.ToUpper(),
                    ControllerName = "CMDBConfiguration",
                    ControllerActionName = "Index"
                });
            }

        }
    }
}
