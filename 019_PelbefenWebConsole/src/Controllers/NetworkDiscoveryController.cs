/*
 * Serves the network discovery page. The network definition client and API context are stored at
 * construction, but Index only returns its default view without using them.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Controllers;

public class NetworkDiscoveryController : Controller
{
    private NetworkDefinitionClient _networkDefinitionClient;
    private readonly ApiContext apiContext;

    public NetworkDiscoveryController(NetworkDefinitionClient networkDefinitionClient, ApiContext apiContext)
    {
        _networkDefinitionClient = networkDefinitionClient;

        this.apiContext = apiContext;
    }

    public async Task<IActionResult> Index()
    {
        return View();
    }
}
