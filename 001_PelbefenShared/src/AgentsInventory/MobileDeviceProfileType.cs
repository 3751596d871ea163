namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Kind of a mobile device profile; stored as a number in MobileDeviceProfile.ProfileType. Codes 0
/// to 6 follow Web.Console's profile create/edit switches (0 localization, 1 Wi-Fi, 2 kiosk,
/// 3 contacts, 4 work files, 5 work apps, 6 APN).
/// </summary>
public enum MobileDeviceProfileType
{
    Localization = 0,
    Wi_Fi = 1,
    KioskMode = 2,
    Contacts = 3,
    Work_Files = 4,
    Work_Apps = 5,
    APN = 6,
    Mail = 7,
    Custom = 8,
}
