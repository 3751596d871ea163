namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddScoped<LogoDownloaderService>()); nothing in the program calls a member of it yet.
public class LogoDownloaderService
{
}
