/*
 * Builds the tiles of the user management navigation page for the signed-in user. The constructor
 * checks one permission per area and adds a block only when the user holds it. The list therefore
 * keeps a fixed order and contains only reachable areas, and a user with none of the permissions
 * gets an empty list. Each block carries an icon class, a shared color, upper-cased localized
 * text, and the controller and action to link to.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Controllers;

namespace Pelbefen.Web.Console.Models.Manage
{
    public class ManageNavigationVM
    {
        /// <summary>
        /// Filled only by the constructor; the setter is private, though callers can still change
        /// the list's contents.
        /// </summary>
        public List<NavigationBlockVM> Blocks { get; private set; }

        /// <summary>
        /// Permissions are read from the given principal through HasPermission, and the localizer
        /// supplies each tile's label.
        /// </summary>
        public ManageNavigationVM(IStringLocalizer localizer, System.Security.Claims.ClaimsPrincipal user)
        {
            Blocks = new List<NavigationBlockVM>();

            // Each check is independent of the others, so a user may, for example, see Roles
            // without Organizations.
            if (user.HasPermission(PermissionCode.AccessToPreviewOrganizationList))
            {
                // The icon class is "far " plus a PelbefenIcon constant, while most other tiles
                // use literal Font Awesome classes. Text is the localized value upper-cased with
                // the current culture's rules.
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "far " + PelbefenIcon.UserManagement.Organization,
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Organizations"].Value.ToUpper(),
                    ControllerName = "Organizations",
                    ControllerActionName = nameof(OrganizationsController.Index)
                });
            }

            // ControllerName is a plain string while the action comes from nameof, so renaming a
            // controller class leaves this route name unchanged.
            if (user.HasPermission(PermissionCode.AccessToPreviewOrganizationTypeList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "far " + PelbefenIcon.UserManagement.OrganizationType,
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Organization types"].Value.ToUpper(),
                    ControllerName = "OrganizationTypes",
                    ControllerActionName = nameof(OrganizationTypesController.Index)
                });
            }

            if (user.HasPermission(PermissionCode.AccessToPreviewContactList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-address-book",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Contacts"].Value.ToUpper(),
                    ControllerName = "Contacts",
                    ControllerActionName = nameof(ContactsController.Index)
                });
            }

            if (user.HasPermission(PermissionCode.AccessToPreviewPersonList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-user-friends",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Persons"].Value.ToUpper(),
                    ControllerName = "Persons",
                    ControllerActionName = nameof(PersonsController.Index)
                });
            }

            // Unlike its neighbours, this tile requires the full access permission for user groups
            // rather than a preview permission.
            if (user.HasPermission(PermissionCode.FullAccessToUserGroups))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-users-class",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["User groups"].Value.ToUpper(),
                    ControllerName = "UserGroups",
                    ControllerActionName = nameof(UserGroupsController.Index)
                });
            }

            if (user.HasPermission(PermissionCode.AccessToPreviewUserIdentityList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-id-card",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["User identities"].Value.ToUpper(),
                    ControllerName = "UserIdentities",
                    ControllerActionName = nameof(UserIdentitiesController.Index)
                });
            }

            if (user.HasPermission(PermissionCode.AccessToPreviewUserLoginList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "far " + PelbefenIcon.UserManagement.UserLogin,
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["User logins"].Value.ToUpper(),
                    ControllerName = "UserLogins",
                    ControllerActionName = nameof(UserLoginsController.Index)
                });
            }
            if (user.HasPermission(PermissionCode.AccessToPreviewRoleList))
            {
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-user-tag",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Roles"].Value.ToUpper(),
                    ControllerName = "Roles",
                    ControllerActionName = nameof(RolesController.Index)
                });
            }
        }
    }
}
