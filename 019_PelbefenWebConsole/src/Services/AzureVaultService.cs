namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<AzureVaultService>()); nothing in the program calls a member of it yet.
public class AzureVaultService
{
}
