namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Task sent to a mobile device agent; stored as a number (an app installation is 17). The
/// numbers follow the order of the task list in Web.Console's Android tasks view.
/// </summary>
public enum MobileDeviceTaskType
{
    Wipe = 1,
    Screenshot = 2,
    GetLogs = 4,
    SendNotification = 5,
    ScanFiles = 6,
    Backup = 7,
    RestoreBackup = 8,
    Deactivation = 9,
    AssignPolicy = 10,
    AssignProfile = 11,
    RemovePolicy = 12,
    RemoveProfile = 13,
    ResetPassword = 14,
    EnableApp = 15,
    Uninstall = 16,
    InstallApp = 17,
    Reboot = 18,
    BlockDevice = 19,
    UnblockDevice = 20,
    SetBluetoothState = 21,
    SetWifiState = 22,
    SetLocationState = 23,
    CheckForAgentUpdate = 24,
    DisablePrivateMode = 27,
    UpdateConfiguration = 28,

    // Windows agent tasks the rule actions queue.
    ZoomIn = 29,
    ZoomOut = 30,
    NotifyInBrowser = 31,
    WindowsAutofix = 32,

    // Names the rule actions use for the same tasks.
    Policy = AssignPolicy,
    Profile = AssignProfile,
}
