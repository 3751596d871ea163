/*
 * Builds the tiles of the diagnostics page for one user. The constructor checks five permissions
 * in turn and adds one tile for each permission the user holds, so the list can be empty. Each
 * tile carries an icon class, the same RGB colour as the settings tiles, an upper-cased localized
 * caption and the controller and action it links to.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class SettingsDiagnosticsVM
    {
        
        public List<NavigationBlockVM> DiagnosticsBlocks { get; private set; }

        public SettingsDiagnosticsVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            // The list is created before any check, so DiagnosticsBlocks is never null, even for a
            // user with none of the permissions. Tiles appear in the order of the checks below.
            this.DiagnosticsBlocks = new List<NavigationBlockVM>();
            // Captions are localized and then upper-cased; for example, a key that resolves to
            // "Http requests" shows as HTTP REQUESTS. ToUpper uses the current culture.
            if (user.HasPermission(PermissionCode.AccessToListHttpRequests))
                this.DiagnosticsBlocks.Add(new NavigationBlockVM
                {
                    Icon = "fas fa-paper-plane",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["HttpRequests"].Value.ToUpper(),
                    ControllerName = "Diagnostics",
                    ControllerActionName = "HttpRequests",
                });
            if (user.HasPermission(PermissionCode.AccessToAuditLogons))
                this.DiagnosticsBlocks.Add(new NavigationBlockVM
                {
                    Icon = "far fa-user-clock",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Audit logon"].Value.ToUpper(),
                    ControllerName = "AuditLogons",
                    ControllerActionName = "Index",
                });
            if (user.HasPermission(PermissionCode.AccessToHostedServices))
                this.DiagnosticsBlocks.Add(new NavigationBlockVM
                {
                    Icon = "far fa-microchip",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Hosted services"].Value.ToUpper(),
                    ControllerName = "HostedServices",
                    ControllerActionName = "Index",
                });
            // The same AccessToDirectoryServiceSynchronizationLogs permission also gates a
            // synchronization tile in SettingsNavigationVM, so one grant shows both tiles.
            if (user.HasPermission(PermissionCode.AccessToDirectoryServiceSynchronizationLogs))
                this.DiagnosticsBlocks.Add(new NavigationBlockVM
                {
                    Icon = "far fa-file-alt",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Directory Service Synchronization Logs"].Value.ToUpper(),
                    ControllerName = "DirectoryServiceSynchronizationLogs",
                    ControllerActionName = "Index",
                });
            if (user.HasPermission(PermissionCode.AccessToPreviewNotificationQueueList))
                this.DiagnosticsBlocks.Add(new NavigationBlockVM
                {
                    Icon = "far fa-bell",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Notification queue"].Value.ToUpper(),
                    ControllerName = "NotificationQueue",
                    ControllerActionName = "Index",
                });
        }
    }
}
