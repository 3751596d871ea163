/*
 * Holds the display name of one configuration tab.
 */
namespace Pelbefen.Web.Console.Models.Settings;

public class ConfigurationTabVM
{
    public string? Name { get; set; }
}
