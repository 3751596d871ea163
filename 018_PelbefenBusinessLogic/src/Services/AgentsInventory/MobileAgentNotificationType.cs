namespace Pelbefen.BusinessLogic.Services.AgentsInventory;

/// <summary>
/// Notification type numbers the Android agent sends (CreateMobileDeviceNotificationCommand.NotificationType),
/// in the order the console's notification view lists them.
/// </summary>
public static class MobileAgentNotificationType
{
    public const int LocationEnabled = 2;
    public const int LocationDisabled = 3;
    public const int NFCEnabled = 8;
    public const int NFCDisabled = 9;
    public const int WiFiEnabled = 10;
    public const int WiFiDisabled = 11;
    public const int BluetoothEnabled = 12;
    public const int BluetoothDisabled = 13;
    public const int PrivateModeEnabled = 14;
    public const int PrivateModeDisabled = 15;
}
