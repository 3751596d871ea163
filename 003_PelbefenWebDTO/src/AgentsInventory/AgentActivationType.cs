namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// How an Android agent was activated on its device; stored as Agent.MobileDeviceActivationType.
/// </summary>
public enum AgentActivationType
{
    Standard,
    DeviceOwner,
    WorkProfile
}
