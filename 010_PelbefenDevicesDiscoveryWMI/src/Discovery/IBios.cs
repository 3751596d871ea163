/*
 * Describes the read-only BIOS data that a discovered element exposes, extending IWMIElement.
 * Every member is a getter, so implementations only report values and callers cannot set them.
 * Members marked nullable, such as the characteristics and version arrays and the manufacturer,
 * may come back null and need a check before use.
 */
namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface IBios : IWMIElement
{
    ushort[]? BiosCharacteristics { get; }
    string[]? BIOSVersion { get; }
    string BuildNumber { get; }
    string CodeSet { get; }
    string CurrentLanguage { get; }
    byte EmbeddedControllerMajorVersion { get; }
    byte EmbeddedControllerMinorVersion { get; }
    string IdentificationCode { get; }
    ushort InstallableLanguages { get; }
    string LanguageEdition { get; }
    string[] ListOfLanguages { get; }
    string? Manufacturer { get; }
    string OtherTargetOS { get; }
    bool PrimaryBIOS { get; }
    DateTime ReleaseDate { get; }
    string SerialNumber { get; }
    string SMBIOSBIOSVersion { get; }
    ushort SMBIOSMajorVersion { get; }
    ushort SMBIOSMinorVersion { get; }
    bool SMBIOSPresent { get; }
    string SoftwareElementID { get; }
    ushort SoftwareElementState { get; }
    byte SystemBiosMajorVersion { get; }
    byte SystemBiosMinorVersion { get; }
    ushort TargetOperatingSystem { get; }
    string? Version { get; }
}
