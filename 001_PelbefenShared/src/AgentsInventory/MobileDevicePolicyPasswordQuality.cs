namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Password quality a mobile device policy requires; numbers are Android's
/// DevicePolicyManager.PASSWORD_QUALITY_* values, which the mobile agent applies as sent.
/// </summary>
public enum MobileDevicePolicyPasswordQuality
{
    NONE = 0x0,
    NoPassword = NONE,
    SOMETHING = 0x10000,
    NUMERIC = 0x20000,
    ALPHABETIC = 0x40000,
    ALPHANUMERIC = 0x50000,
    COMPLEX = 0x60000,
}
