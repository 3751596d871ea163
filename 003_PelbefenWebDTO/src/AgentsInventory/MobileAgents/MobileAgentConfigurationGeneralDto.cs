/*
 * Holds the current mobile agent version code as a string, plus an automatic-update flag.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents;

public class MobileAgentConfigurationGeneralDto
{
    public string MobileAgentCurrentVersionCode { get; set; }
    public bool MobileAgentAutomaticUpdate { get; set; }
}
