/*
 * Holds the id and name of one Windows credential entry.
 */
namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialsWindowsListInlineVM
{
    public Guid? Id { get; set; }
    public string? Name { get; set; }
}
