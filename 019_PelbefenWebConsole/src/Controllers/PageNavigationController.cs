using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Services.Navigation;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// JSON endpoint backing the universal search autocomplete. Returns the
/// navigation pages that match the given query.
/// </summary>
[Authorize]
[ResponseCache(Location = ResponseCacheLocation.None, NoStore = true)]
public sealed class PageNavigationController : Controller
{
    private readonly PageNavigationService navigation;

    public PageNavigationController(PageNavigationService navigation)
    {
        this.navigation = navigation;
    }

    /// <summary>
    /// The limit is passed straight to the service and defaults to 20 results when the caller omits
    /// it.
    /// </summary>
    [HttpGet]
    public async Task<IActionResult> Search(string? query, int limit = 20)
    {
        var results = await navigation.SearchAsync(query, limit);
        return Json(results);
    }
}
