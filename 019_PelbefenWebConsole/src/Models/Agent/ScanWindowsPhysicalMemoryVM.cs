/*
 * One physical memory entry of a Windows scan, adding two read-only display strings computed from
 * Capacity and Speed.
 */
namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored physical memory entry of a Windows hardware scan, filled from ScanWindowsPhysicalMemoryDto by name.
    /// </summary>
    public class ScanWindowsPhysicalMemoryVM : ScanWindowsElementVM
    {
        /// <summary>
        /// Capacity is treated as bytes, divided by 1024², and formatted with no decimals. For
        /// example, 8589934592 gives "8192 MB".
        /// </summary>
        public string DisplayCapacityInMB => $"{Capacity / (1024d * 1024d):0} MB";
        public string DisplaySpeed => $"{Speed} MHz";
        public string BankLabel { get; set; }
        public ulong Capacity { get; set; }
        public uint ConfiguredClockSpeed { get; set; }
        public string DeviceLocator { get; set; }
        public string Manufacturer { get; set; }
        public uint MaxVoltage { get; set; }
        public uint MinVoltage { get; set; }
        public string Model { get; set; }
        public string PartNumber { get; set; }
        public string SerialNumber { get; set; }
        public uint Speed { get; set; }
        public string Tag { get; set; }
    }
}
