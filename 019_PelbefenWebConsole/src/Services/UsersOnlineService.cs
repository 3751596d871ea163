namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddScoped<IUsersOnlineService, UsersOnlineService>()); nothing in the program calls a member of it yet.
public class UsersOnlineService : IUsersOnlineService
{
}
