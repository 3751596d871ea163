namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Password complexity for Android 12 and later; numbers are Android's
/// DevicePolicyManager.PASSWORD_COMPLEXITY_* values, which the mobile agent applies as sent.
/// </summary>
public enum MobileDevicePolicyPasswordQualityForAndroidNewerThan12
{
    NONE = 0x0,
    LOW = 0x10000,
    MEDIUM = 0x30000,
    HIGH = 0x50000,
}
