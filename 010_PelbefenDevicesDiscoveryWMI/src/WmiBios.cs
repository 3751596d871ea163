/*
 * Maps one BIOS instance to IBios. Every getter reads the CIM property with its own name from the
 * stored instance on each access, with no caching. Missing values come back as null for strings
 * and arrays, and as zero, false or DateTime.MinValue for value types.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;

using System;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiBios : WmiObject, IBios
    {
        public ushort[] BiosCharacteristics => Property<ushort[]>();

        public string[] BIOSVersion => Property<string[]>();

        public string BuildNumber => Property<string>();

        public string CodeSet => Property<string>();

        public string CurrentLanguage => Property<string>();

        public byte EmbeddedControllerMajorVersion => Property<byte>();

        public byte EmbeddedControllerMinorVersion => Property<byte>();

        public string IdentificationCode => Property<string>();

        public ushort InstallableLanguages => Property<ushort>();

        public string LanguageEdition => Property<string>();

        public string[] ListOfLanguages => Property<string[]>();

        public string Manufacturer => Property<string>();

        public string OtherTargetOS => Property<string>();

        /// <summary>
        /// Reads false both when the flag is false and when the property is absent, so the two
        /// cases look alike.
        /// </summary>
        public bool PrimaryBIOS => Property<bool>();

        /// <summary>
        /// The stored value is unboxed straight to DateTime, so it must already hold that exact
        /// type or the cast throws.
        /// </summary>
        public DateTime ReleaseDate => Property<DateTime>();

        public string SerialNumber => Property<string>();

        public string SMBIOSBIOSVersion => Property<string>();

        public ushort SMBIOSMajorVersion => Property<ushort>();

        public ushort SMBIOSMinorVersion => Property<ushort>();

        public bool SMBIOSPresent => Property<bool>();

        public string SoftwareElementID => Property<string>();

        public ushort SoftwareElementState => Property<ushort>();

        public byte SystemBiosMajorVersion => Property<byte>();

        public byte SystemBiosMinorVersion => Property<byte>();

        public ushort TargetOperatingSystem => Property<ushort>();

        public string Version => Property<string>();
    }
}
