namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<CoreStorageService>()); nothing in the program calls a member of it yet.
public class CoreStorageService
{
}
