namespace Pelbefen.Web.Console;

/// <summary>
/// Display texts (neutral language) that models name through nameof in their Display attributes;
/// the localizer translates them per request.
/// </summary>
public static class PelbefenResources
{
    public static string Description => "Description";
    public static string Keys => "Keys";
    public static string Location => "Location";
    public static string Members => "Members";
    public static string Name => "Name";
    public static string Organization => "Organization";
    public static string Software => "Software";
    public static string Vendor => "Vendor";
}
