namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Kind of one entry of a mobile device policy; stored as a number (PolicyType) in the policy's
/// serialized parameter list.
/// </summary>
public enum MobileDevicePolicyType
{
    UNKNOWN = 0,
    Password = 1,
    AppAndDeviceSettings = 2,
    ApplicationsPolicy = 3,
    ManagementPolicy = 4,
    AndroidPasswordPolicy = 5,
}
