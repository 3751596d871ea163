/*
 * Says which audience a page serves, with explicit values 0 to 2.
 */
namespace Pelbefen.Web.Console.Models.Navigation;

public enum PageAudience
{
    Agent = 0,
    Client = 1,
    AnonymousPortal = 2,
}
