/*
 * Gives page navigation the current user, route URLs and async checks for licenses, reservations
 * and a documents-as-registers setting.
 */
using Pelbefen.Web.Console.Models.Navigation;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Services.Navigation;

public interface IPageNavigationContext
{
    ClaimsPrincipal User { get; }

    string GetUrl(PageRoute route);
    Task<bool> HasLicenseAsync(Helpers.ModulePermission module);
    Task<bool> HasReservationAsync();
    Task<bool> TreatDocumentsAsRegistersAsync();
}
