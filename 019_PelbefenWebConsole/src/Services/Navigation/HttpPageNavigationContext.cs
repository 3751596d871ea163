/*
 * Answers navigation questions for the current request: who the user is, what URL a page route
 * maps to, and whether a module licence, a reservation issue type or a document-as-register
 * setting applies. URLs come from LinkGenerator with the current HttpContext, so GetUrl needs an
 * active request.
 */
using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Navigation;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Services.Navigation;

public sealed class HttpPageNavigationContext(
    IHttpContextAccessor accessor,
    LinkGenerator links,
    IAuthorizationService authorization,
    ApiContext api) : IPageNavigationContext
{
    /// <summary>
    /// Without a request, this returns an empty, unauthenticated principal instead of null.
    /// </summary>
    public ClaimsPrincipal User => accessor.HttpContext?.User ?? new ClaimsPrincipal(new ClaimsIdentity());

    public string? GetUrl(PageRoute route)
    {
        var routeValues = route.GetValues(User);
        var queryValues = new List<KeyValuePair<string, string>>();

        // ToArray copies the entries so keys can be removed inside the loop. Non-string sequences
        // become repeated query parameters: tags = [1, 2] gives ?tags=1&tags=2, and null items are
        // dropped.
        foreach (var setting in routeValues.ToArray())
        {
            if (setting.Value is string)
                continue;

            if (setting.Value is not System.Collections.IEnumerable values)
                continue;

            routeValues.Remove(setting.Key);

            foreach (var value in values)
            {
                if (value != null)
                    queryValues.Add(new KeyValuePair<string, string>(setting.Key, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)!));
            }
        }

        // TryAdd keeps values the route already set, and stops id and area from being taken from
        // the current request.
        routeValues.TryAdd("id", null);
        routeValues.TryAdd("area", "");

        var url = links.GetPathByAction(accessor.HttpContext!, route.Action, route.Controller, routeValues);

        // A null url means no route matched, and it is returned unchanged.
        if (url != null && queryValues.Count > 0)
            return QueryHelpers.AddQueryString(url, queryValues);

        return url;
    }

    public Task<bool> HasLicenseAsync(ModulePermission module)
        => User.HasLicenseForModuleAsync(authorization, module);

    public async Task<bool> HasReservationAsync()
    {
        var types = await api.IssueTypes.GetAllAsync();
        return types.Any(type => type.SystemTypeCode == IssueTypeCode.Reservation);
    }

    public async Task<bool> TreatDocumentsAsRegistersAsync()
    {
        var setting = await api.Configuration.GetEntry(ConfigurationKey.DocumentTreatAsRegister);
        // This matches only "True", the text of bool.ToString, so a stored "true" gives false.
        return setting == true.ToString();
    }
}
