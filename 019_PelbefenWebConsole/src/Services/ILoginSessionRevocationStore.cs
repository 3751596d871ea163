namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<ILoginSessionRevocationStore, InMemoryLoginSessionRevocationStore>()); nothing in the program calls a member of it yet.
public interface ILoginSessionRevocationStore
{
}
