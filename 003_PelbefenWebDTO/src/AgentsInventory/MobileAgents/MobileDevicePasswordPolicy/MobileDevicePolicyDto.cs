/*
 * Policy read model holding an id, a name, an int PolicyType and optional parameters and
 * description; unlike the create and update commands, it exposes PolicyType.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDevicePasswordPolicy;
public class MobileDevicePolicyDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int PolicyType { get; set; }
    public string? Parameters { get; set; }
    public string? Description { get; set; }
}
