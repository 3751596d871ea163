namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// CRU integration settings form; the stored key is never shown, only a placeholder of its length.
/// </summary>
public class CRUConfigurationVM
{
    public string ApiKey { get; set; }

    public string ApiKeyPlaceholder { get; set; }

    public string Environment { get; set; }
}
