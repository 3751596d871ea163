/*
 * Maps one baseboard instance to IMotherboard through same-named CIM properties. Each getter
 * re-reads the stored instance and yields null, 0 or false when a value is missing.
 */
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiMotherboard : WmiObject, IMotherboard
    {
        /// <summary>
        /// Null, not an empty array, when no options are stored.
        /// </summary>
        public string[] ConfigOptions => Property<string[]>();

        public string CreationClassName => Property<string>();

        /// <summary>
        /// The four size and weight getters unbox to float, so the stored value must be a Single; a
        /// missing one reads as 0f.
        /// </summary>
        public float Depth => Property<float>();

        public float Height => Property<float>();

        public bool HostingBoard => Property<bool>();

        public bool HotSwappable => Property<bool>();

        public string Manufacturer => Property<string>();

        public string Model => Property<string>();

        public string OtherIdentifyingInfo => Property<string>();

        public string PartNumber => Property<string>();

        /// <summary>
        /// Reads false both when the board is powered off and when the value is unreported.
        /// </summary>
        public bool PoweredOn => Property<bool>();

        public string Product => Property<string>();

        public bool Removable => Property<bool>();

        public bool Replaceable => Property<bool>();

        public string RequirementsDescription => Property<string>();

        public bool RequiresDaughterBoard => Property<bool>();

        public string SerialNumber => Property<string>();

        public string SKU => Property<string>();

        public string SlotLayout => Property<string>();

        public bool SpecialRequirements => Property<bool>();

        public string Tag => Property<string>();

        public string Version => Property<string>();

        public float Weight => Property<float>();

        public float Width => Property<float>();
    }
}
