namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored disk drive entry of a Windows hardware scan, filled from ScanWindowsDiskDriveDto by name.
    /// </summary>
    public class ScanWindowsDiskDriveVM : ScanWindowsElementVM
    {
        public string DisplaySizeInGB => $"{Size / 1_000_000_000d:0.##} GB";
        public string DeviceID { get; set; }
        public string FirmwareRevision { get; set; }
        public string InterfaceType { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public uint Partitions { get; set; }
        public string SerialNumber { get; set; }
        public ulong Size { get; set; }
    }
}
