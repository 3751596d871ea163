namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<LayoutService>()); nothing in the program calls a member of it yet.
public class LayoutService
{
}
