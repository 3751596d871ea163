/*
 * Serves the network hosts screen of the web console, with the page, the grid data, the latest
 * Windows scan details, starting a discovery scan and bulk edits of selected hosts. Each edit is a
 * GET/POST pair: the GET binds the selected host ids into a partial view model, and the POST
 * validates the submitted form and calls the NetworkDiscovery API with that id list. Data comes
 * from apiContext, and view models are built with mapper, both provided by BaseHorizonController.
 * Progress and success messages go through Notify.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.DataSource.Network;
using Pelbefen.Web.Console.Models.CMDB.DataSource.Network.Scans;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery.Queries;

namespace Pelbefen.Web.Console.Controllers;


public class NetworkHostsController : BaseHorizonController
{
    /// <summary>
    /// Localizes the grid's texts and the success message sent after credentials are assigned.
    /// </summary>
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;


    public NetworkHostsController(ApiContext apiContext, NotificationService notifficationService, IStringLocalizer<SharedResource> sharedlocalizer, IMapper mapper) : base(apiContext, notifficationService, mapper)
    {
        _sharedLocalizer = sharedlocalizer;
    }

    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<IActionResult> Index(Guid? viewDefinitionId)
    {
        // Every network definition is loaded and mapped so the page can list them all next to the
        // host grid.
        var networkDefinitions = await apiContext.NetworkDefinitions.GetAllAsync();
        var model = new NetworkDiscoveryPageVM();
        model.Networks = mapper.Map<List<NetworkDefinitionVM>>(networkDefinitions);
        model.NetworkHostGrid = new NetworkHostGridVM(_sharedLocalizer);

        // Sets up the grid before the view renders; viewDefinitionId may be null.
        await InitializedGridReport(model.NetworkHostGrid, viewDefinitionId);
        return View(model);
    }
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<IActionResult> NetworkHost_Read([DataSourceRequest] DataSourceRequest request)
    {
        var result = await apiContext.NetworkDiscovery.GetAllAsync(Request);
        // Each host is copied field by field into a DeviceVM, so a field missing from this list
        // reaches the grid empty.
        return Json(result.ToDataSourceResult(host => new DeviceVM
        {
            Id = host.Id,
            DeviceType = host.DeviceType,
            DeviceTypeRecognizedAt = host.DeviceTypeRecognizedAt,
            DeviceTypeConfidencePercent = host.DeviceTypeConfidencePercent,
            DeviceTypeRecognitionMethod = host.DeviceTypeRecognitionMethod,
            DNSName = host.DNSName,
            SNMPName = host.SNMPName,
            IPv4Address = host.IPv4Address,
            IPv4NetworkAddress = host.IPv4NetworkAddress,
            SubnetMask = host.SubnetMask,
            MacAddress = host.MacAddress,
            NetworkInterfaceVendor = host.NetworkInterfaceVendor,
            SNMPEnabled = host.SNMPEnabled,
            SNMPDescription = host.SNMPDescription,
            SNMPLocation = host.SNMPLocation,
            ReplyToPingTimeMs = host.ReplyToPingTimeMs,
            LastScanDate = host.LastScanDate,
            CreatedDate = host.CreatedDate
        }));
    }

    [HttpGet]
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<IActionResult> Details(Guid? networkHostId)
    {
        // networkHostId is required: calling .Value on a null Guid? throws
        // InvalidOperationException. All Windows hardware scans for the host are fetched with
        // their scan items and host attached.
        var discipline = await apiContext.ScanWindowsHardware.WithScanItems().WithNetworkHost().GetAllForNetworkHostAsync(networkHostId.Value);
        var result = mapper.Map<List<ScanWindowsVM>>(discipline);
        // Newest scan by StartTime wins: scans started at 09:00 and 11:00 show the 11:00 one. If
        // the host has no scans, the view gets a null model.
        return View(result.OrderByDescending(c => c.StartTime).FirstOrDefault());
    }


    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<IActionResult> Discover(Guid networkId)
    {
        await Notify("Scan started.", ResultMessageLevel.Information);

        // Exceptions from the scan are caught and turned into a notification, so control always
        // reaches the completion notice and the action returns true.
        try
        {
            await apiContext.NetworkDiscovery.DiscoverNetworkHosts(networkId);
        }
        catch
        {
            await Notify("Scan failed", ResultMessageLevel.Information);
        }

        await Notify("Scan completed", ResultMessageLevel.Information);

        return Json(true);
    }
    /// <summary>
    /// Binds query strings like ids[]=a&amp;ids[]=b into two Guids; with no ids the list is empty.
    /// </summary>
    public IActionResult SelectDeviceType([FromQuery(Name = "ids[]")] List<Guid> ids)
    {
        return PartialView(new SelectNetworkDeviceTypeVM() { Ids = ids });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<JsonResult> SelectDeviceType(SelectNetworkDeviceTypeVM model)
    {

        // DeviceType is nullable, so a form with no type chosen counts as invalid even if
        // ModelState passes; the partial is rendered again with the submitted model.
        if (!ModelState.IsValid || model.DeviceType == null)
        {
            return await JsonNotSucceedPartial("SelectDeviceType", model);
        }
        // One call sets the same type on every selected host.
        await apiContext.NetworkDiscovery.UpdateDeviceType(model.DeviceType.Value, model.Ids);
        return JsonSucced();
    }

    public IActionResult SelectCredentials([FromQuery(Name = "ids[]")] List<Guid> ids)
    {
        return PartialView(new SelectCredentialsVM() { Ids = ids });
    }

    [HttpPost]
    public async Task<JsonResult> SelectCredentials(SelectCredentialsVM model)
    {
        // This POST only validates the chosen credentials type and echoes the model back; it makes
        // no API call.
        if (!ModelState.IsValid || model.CredentialsType == null)
        {
            return await JsonNotSucceedPartial("SelectCredentials", model);
        }
        return JsonSucced(model);
    }

    public IActionResult AssignSNMPCredentials([FromQuery(Name = "ids[]")] List<Guid> ids)
    {

        return PartialView(new AssignSNMPCredentialsVM() { Ids = ids });
    }

    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<JsonResult> AssignSNMPCredentials(AssignSNMPCredentialsVM model)
    {
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedPartial("AssignSNMPCredentials", model);
        }
        // Links one SNMP credentials record to every selected host, and only then reports success.
        await apiContext.NetworkDiscovery.AssignSNMPCredentials(model.SnmpCredentialsId, model.Ids);
        await Notify(_sharedLocalizer["Success"], ResultMessageLevel.Information);
        return JsonSucced(model);
    }
    public IActionResult AssignWindowsCredentials([FromQuery(Name = "ids[]")] List<Guid> ids)
    {
        return PartialView(new AssignWindowsCredentialsVM() { Ids = ids });
    }


    [HttpPost]
    [AuthorizePolice(PermissionCode.AccessToPreviewNetworkDefinitionsList)]
    public async Task<JsonResult> AssignWindowsCredentials(AssignWindowsCredentialsVM model)
    {
        if (!ModelState.IsValid)
        {
            return await JsonNotSucceedPartial("AssignWindowsCredentials", model);
        }
        // Links one Windows credentials record to every selected host before the success notice is
        // sent.
        await apiContext.NetworkDiscovery.AssignWindowsCredentials(model.WindowsCredentialsId, model.Ids);
        await Notify(_sharedLocalizer["Success"], ResultMessageLevel.Information);
        return JsonSucced(model);

    }
}
