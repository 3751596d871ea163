/*
 * Bundles the code and general settings models, creating both in the constructor so neither is
 * null on a new instance.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileAgentConfigurationVM
{
    public MobileAgentConfigurationCodesVM ConfigurationCodes { get; set; }
    public MobileAgentConfigurationGeneralVM General { get; set; }

    public MobileAgentConfigurationVM()
    {
        ConfigurationCodes = new();
        General = new();
    }
}
