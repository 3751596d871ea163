/*
 * Builds the tiles of the settings home page for one user. The constructor lists every candidate
 * tile in display order, and each is guarded by a permission check that yields either a
 * NavigationBlockVM or null. The nulls are then dropped, so Blocks holds only the tiles the user
 * may open and keeps the listed order. Each tile names the controller and action it links to, a
 * Font Awesome icon class and a localized, upper-cased caption, and all tiles share one colour.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Unlike SettingsDiagnosticsVM, which adds tiles with separate if statements, this class
    /// builds a list that contains nulls and then filters it. A tile's position in the initializer
    /// alone decides where it appears, so reordering or inserting a tile means moving its whole
    /// conditional expression.
    /// </summary>
    public class SettingsNavigationVM
    {
        /// <summary>
        /// Assigned once in the constructor and behind a private setter. Because it is a List,
        /// callers can still add or remove items in the list itself.
        /// </summary>
        public List<NavigationBlockVM> Blocks { get; private set; }
        /// <summary>
        /// All sixteen HasPermission checks run on every construction, however many tiles survive.
        /// Several tiles depart from the common pattern. The Windows and SNMP credential tiles
        /// share a shield icon but need separate permissions. The Configuration tile opens the
        /// General action rather than Index. The synchronization configuration tile is gated by the
        /// permission for synchronization logs, which the diagnostics page also checks. Captions
        /// use the current culture's ToUpper, so a localized text keeps culture-specific casing.
        /// </summary>
        public SettingsNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            // The conditional operator inside a collection initializer keeps every tile in one
            // ordered literal, with null standing in for each denied tile until the Where at the
            // end removes it. For example, a user holding only the cost center and widget
            // definition permissions gets three blocks in this order: Cost centers, Widget
            // definitions, Diagnostics, because the Diagnostics tile checks the same widget
            // permission. A user holding none of the sixteen permissions gets an empty list, not
            // null, since ToList always returns a list.
            this.Blocks = new List<NavigationBlockVM>
            {
                //directory datasources
                user.HasPermission(PermissionCode.FullAccessToDataSourceDefinitions)? new NavigationBlockVM
                {
                    Icon = "fas fa-server",
                    IconColor = new RGB( 185, 19, 105),
                    Text = localizer["Data sources"].Value.ToUpper(),
                    ControllerName = "DataSourceDefinitions",
                    ControllerActionName = "Index",
                }:null,

                //active directory synchonization
                user.HasPermission(PermissionCode.AccessToDirectoryServiceSynchronizationLogs)? new NavigationBlockVM
                {
                    Icon = "fas fa-sync-alt",
                    IconColor = new RGB( 185, 19, 105),
                    Text = localizer["Directory Service Synchronization"].Value.ToUpper(),
                    ControllerName = "ActiveDirectorySynchronizationConfigurations",
                    ControllerActionName = "Index",
                }:null,

                //network scanner
                user.HasPermission(PermissionCode.AccessToPreviewNetworkScanConfigurationsList)? new NavigationBlockVM
                {
                    Icon = "fas fa-ethernet",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Network scan configurations"].Value.ToUpper(),
                    ControllerName = "NetworkScanConfigurations",
                    ControllerActionName = "Index",
                }:null,

                //configured credentials
                user.HasPermission(PermissionCode.AccessToPreviewCredentialsWindowsList)? new NavigationBlockVM
                {
                    Icon = "fas fa-shield-alt",
                    IconColor = new RGB( 185, 19, 105),
                    Text = localizer["Windows credentials"].Value.ToUpper(),
                    ControllerName = "CredentialsWindows",
                    ControllerActionName = "Index",
                }:null,
                user.HasPermission(PermissionCode.AccessToPreviewCredentialsSNMPList)? new NavigationBlockVM
                {
                    Icon = "fas fa-shield-alt",
                    IconColor = new RGB( 185, 19, 105),
                    Text = localizer["SNMP credentials"].Value.ToUpper(),
                    ControllerName = "CredentialsSNMP",
                    ControllerActionName = "Index",
                }:null,

                //definition and dictionaries
                
                user.HasPermission(PermissionCode.AccessToPreviewDictionaryDefinitionsList)? new NavigationBlockVM
                {
                    Icon = "fas fa-book",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Dictionary definitions"].Value.ToUpper(),
                    ControllerName = "DictionaryDefinitions",
                    ControllerActionName = "Index",
                }:null,

                //mail box and gsm modem
                user.HasPermission(PermissionCode.AccessToPreviewMailboxConfigurationsList)? new NavigationBlockVM
                {
                    Icon = "fas fa-mailbox",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Mailbox definitions"].Value.ToUpper(),
                    ControllerName = "MailboxConfigurations",
                    ControllerActionName = "Index",
                }:null,
                 user.HasPermission(PermissionCode.AccessToPreviewGSMModemConfigurationsList)? new NavigationBlockVM
                {
                    Icon = "fas fa-phone",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["GSM modem configuration"].Value.ToUpper(),
                    ControllerName = "GSMModemConfigurations",
                    ControllerActionName = "Index",
                }:null,

                //main config
                user.HasPermission(PermissionCode.AccessToPreviewCIList)? new NavigationBlockVM
                {
                    Icon = "fas fa-cogs",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Configuration"].Value.ToUpper(),
                    ControllerName = "Configurations",
                    ControllerActionName = "General",
                }:null,

                //form defintiion creator
                user.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList)? new NavigationBlockVM
                {
                    Icon = "fas fa-file-spreadsheet",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Forms"].Value.ToUpper(),
                    ControllerName = "SettingManagementFormDefinitions",
                }:null,

                //attributes
                user.HasPermission(PermissionCode.AccessToPreviewAttributeList)? new NavigationBlockVM
                {
                    Icon = "fas fa-files-medical",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Attributes"].Value.ToUpper(),
                    ControllerName = "Attributes",
                    ControllerActionName = "Index",
                }:null,

                //cost centers
                user.HasPermission(PermissionCode.AccessToPreviewCostCenterList)? new NavigationBlockVM
                {
                    Icon = "fas fa-dollar-sign",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Cost centers"].Value.ToUpper(),
                    ControllerName = "CostCenters",
                    ControllerActionName = "Index",
                }:null,

                //task scheduler
                user.HasPermission(PermissionCode.AccessToPreviewTaskSchedulerDefinitionList)? new NavigationBlockVM
                {
                    Icon = "fas fa-clipboard-list",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Task scheduler definitions"].Value.ToUpper(),
                    ControllerName = "TaskSchedulerDefinitions",
                    ControllerActionName = "Index",
                }:null,
                //schedules
                user.HasPermission(PermissionCode.AccessToPreviewScheduleDefinitionList)? new NavigationBlockVM
                {
                    Icon = "fas fa-calendar-alt",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Schedule definitions"].Value.ToUpper(),
                    ControllerName = "ScheduleDefinitions",
                    ControllerActionName = "Index",
                }:null,

                //dashboards
                user.HasPermission(PermissionCode.AccessToPreviewWidgetDefinitionList)? new NavigationBlockVM
                {
                    Icon = "fas fa-tachometer-fast",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Widget definitions"].Value.ToUpper(),
                    ControllerName = "WidgetDefinitions",
                    ControllerActionName = "Index",
                }:null,

                //diagnostics
                user.HasPermission(PermissionCode.AccessToPreviewWidgetDefinitionList)? new NavigationBlockVM
                {
                    Icon = "fas fa-stethoscope",
                    IconColor = new RGB(185, 19, 105),
                    Text = localizer["Diagnostics"].Value.ToUpper(),
                    ControllerName = "Diagnostics",
                    ControllerActionName = "Index",
                }:null,
            }.Where(x => x != null).ToList();

        }
    }
}
