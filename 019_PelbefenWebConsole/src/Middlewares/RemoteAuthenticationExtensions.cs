using Microsoft.AspNetCore.Authentication.Negotiate;

namespace Pelbefen.Web.Console.Middlewares;

public static class RemoteAuthenticationExtensions
{
    /// <summary>
    /// Adds the Windows integrated (Negotiate) scheme next to the cookie scheme: the Active Directory
    /// sign-in (AccountsController.LoginActiveDirectory) asks for it by name; the cookie stays the default scheme.
    /// </summary>
    public static IServiceCollection AddRemoteAuthentication(this IServiceCollection services)
    {
        services.AddAuthentication().AddNegotiate();
        return services;
    }
}
