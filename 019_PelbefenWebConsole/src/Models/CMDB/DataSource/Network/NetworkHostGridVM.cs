/*
 * Describes the grid of discovered network hosts: which DeviceVM columns appear, how each is
 * formatted or templated, and where rows are loaded from. The constructor builds two localized
 * select lists that turn the integer codes of DeviceType and DeviceTypeRecognitionMethod into
 * display text, and GetColumns hands them to foreign-key columns. Rows come from an Ajax source
 * built from the names NetworkHost_Read and NetworkHosts. Buttons adds two toolbar entries, each
 * naming a client-side click handler.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;
using System.Collections.Generic;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    /// <summary>
    /// Grid of discovered hosts that also exposes toolbar commands through IPelbefenGridCommands.
    /// </summary>
    public class NetworkHostGridVM : GridReportVM<DeviceVM>, IPelbefenGridCommands
    {
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        /// <summary>
        /// SelectList reads the "Value" and "Text" properties of each item by name, so both lists
        /// hold localized text against string codes.
        /// </summary>
        SelectList AvailableDeviceTypes { get; set; }
        SelectList AvailableDeviceTypeRecognitionMethods { get; set; }

        public NetworkHostGridVM(IStringLocalizer<SharedResource> sharedLocalizer) : base("GridNetworkHosts")
        {
            // Each string code must equal the integer stored in DeviceVM.DeviceType for the grid
            // to show its text. For example, a stored 2 shows the localized "Printer".
            var availableDeviceTypesList = new List<SelectListItem>()
            {
                new SelectListItem(sharedLocalizer["Workstation"].Value, "0"),
                new SelectListItem(sharedLocalizer["Server"].Value, "1"),
                new SelectListItem(sharedLocalizer["Printer"].Value, "2"),
                new SelectListItem(sharedLocalizer["Network device"].Value, "3"),
                new SelectListItem(sharedLocalizer["Unknown device"].Value, "4"),
            };

            // For the foreign column to show the right text, these codes must equal the numeric
            // values of the DeviceTypeRecognitionMethod enum that DeviceVM uses.
            var availableDeviceTypeRecognitionMethod = new List<SelectListItem>()
                {
                    new SelectListItem(sharedLocalizer["MAC Address"].Value, "0"),
                    new SelectListItem(sharedLocalizer["Host name"].Value, "1"),
                    new SelectListItem(sharedLocalizer["SNMP"].Value, "2"),
                    new SelectListItem(sharedLocalizer["WMI"].Value, "3"),
                    new SelectListItem(sharedLocalizer["Open TCP ports"].Value, "4")
                };

            // The localizer is read here, so the captions are fixed in the UI culture current at
            // construction.
            AvailableDeviceTypes = new SelectList(availableDeviceTypesList, "Value", "Text");
            AvailableDeviceTypeRecognitionMethods = new SelectList(availableDeviceTypeRecognitionMethod, "Value", "Text");

            this.sharedLocalizer = sharedLocalizer;
        }


        /// <summary>
        /// A new source object is built each time the property is read.
        /// </summary>
        public override GridDataSource DataSource => new AjaxGridDataSource("NetworkHost_Read", "NetworkHosts");

        /// <summary>
        /// Also rebuilt on each read; each entry pairs a button id and caption with an icon and the
        /// name of the client handler that runs on click.
        /// </summary>
        public List<GridActionButton> Buttons => new()
        {
            new("selectTypeButton", ThemeColor.Base, "Select network type", "selectTypeClickHandler", "fa-tag"),
            new("selectCredentialsButton", ThemeColor.Base, "Select credentials", "selectCredentialsClickHandler", PelbefenIcon.Settings.Credentials)
        };


        /// <summary>
        /// Columns are yielded in display order. Those ending in Hide() start hidden, and the last
        /// column adds a per-row Read action.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            // Shows the type through the icon template, using AvailableDeviceTypes to resolve each
            // stored code to text.
            yield return new GridForeignColumn(nameof(DeviceVM.DeviceType), AvailableDeviceTypes).Template("NetworkDeviceTypeIconTemplate");
            yield return new GridDataColumn(nameof(DeviceVM.DeviceTypeRecognizedAt)).Format(GridDataColumnFormat.ShortDateTime).Hide();
            yield return new GridDataColumn(nameof(DeviceVM.DeviceTypeConfidencePercent)).Template("NetworkDeviceTypeConfidencePercentTemplate").Hide();
            // The enum property is resolved against the 0 to 4 method list built in the
            // constructor.
            yield return new GridForeignColumn(nameof(DeviceVM.DeviceTypeRecognitionMethod), AvailableDeviceTypeRecognitionMethods).Template("NetworkDeviceTypeRecognitionMethodTemplate").Hide();
            yield return new GridDataColumn(nameof(DeviceVM.DNSName));
            yield return new GridDataColumn(nameof(DeviceVM.IPv4Address));
            yield return new GridDataColumn(nameof(DeviceVM.IPv4NetworkAddress));
            yield return new GridDataColumn(nameof(DeviceVM.MacAddress));
            yield return new GridDataColumn(nameof(DeviceVM.NetworkInterfaceVendor)).Hide();
            yield return new GridDataColumn(nameof(DeviceVM.SubnetMask));
            yield return new GridDataColumn(nameof(DeviceVM.LastScanDate)).Format(GridDataColumnFormat.ShortDateTime);
            // ReplyToPingTimeMs is int?, so this template also receives rows where the value is
            // null.
            yield return new GridDataColumn(nameof(DeviceVM.ReplyToPingTimeMs)).Template("PingTimeMsTemplate");
            yield return new GridDataColumn(nameof(DeviceVM.SNMPName));
            yield return new GridDataColumn(nameof(DeviceVM.SNMPLocation)).Hide();
            yield return new GridDataColumn(nameof(DeviceVM.SNMPDescription)).Hide();
            yield return new GridDataColumn(nameof(DeviceVM.CreatedDate)).Format(GridDataColumnFormat.ShortDateTime);
            yield return new GridCrudColumn(GridCrudAction.Read);
        }
    }
}
