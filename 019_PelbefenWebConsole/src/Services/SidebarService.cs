namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddScoped<ISidebarService, SidebarService>()); nothing in the program calls a member of it yet.
public class SidebarService : ISidebarService
{
}
