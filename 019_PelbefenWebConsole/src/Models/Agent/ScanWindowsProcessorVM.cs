namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored processor entry of a Windows hardware scan, filled from ScanWindowsProcessorDto by name.
    /// </summary>
    public class ScanWindowsProcessorVM : ScanWindowsElementVM
    {
        /// <summary>Cache sizes as WMI reports them, in kilobytes.</summary>
        public string DisplayL2CacheSize => $"{L2CacheSize} KB";
        public string DisplayL3CacheSize => $"{L3CacheSize} KB";
        public string AssetTag { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public uint NumberOfLogicalProcessors { get; set; }
        public uint L2CacheSize { get; set; }
        public uint L3CacheSize { get; set; }
    }
}
