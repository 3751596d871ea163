/*
 * Carries one optional string per configuration code kind for mobile agents; any of them may be
 * null.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileAgentConfigurationCodesVM
{
    public string? ApkUrlValue { get; set; }
    public string? StandardValue { get; set; }
    public string? WorkProfile { get; set; }
    public string? DeviceOwnerValue { get; set; }
    public string? DeviceOwnerSimplifiedValue { get; set; }
    public string? KME { get; set; }
}
