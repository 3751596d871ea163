/*
 * Page model for network discovery. It holds the defined networks, the selected network's Guid
 * (null while none is chosen) and the grid report used for hosts.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

using System;
using System.Collections.Generic;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.Network
{
    public class NetworkDiscoveryPageVM
    {

        public List<NetworkDefinitionVM> Networks { get; set; }
        public Guid? SelectedNetworkId { get; set; }

        public IGridReport NetworkHostGrid { get; set; }

        public NetworkDiscoveryPageVM() { }
    }
}
