namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<ICacheService, CacheService>()); nothing in the program calls a member of it yet.
public class CacheService : ICacheService
{
}
