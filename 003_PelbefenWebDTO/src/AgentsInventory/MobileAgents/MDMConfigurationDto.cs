/*
 * Groups the general mobile agent settings and the configuration code values into one object, one
 * property for each.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents;

public class MDMConfigurationDto
{
    public MobileAgentConfigurationGeneralDto General { get; set; }
    public MobileAgentConfigurationCodeValuesDto ConfigurationCodes { get; set; }
}
