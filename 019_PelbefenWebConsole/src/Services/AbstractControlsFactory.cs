namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<AbstractControlsFactory>()); nothing in the program calls a member of it yet.
public class AbstractControlsFactory
{
}
