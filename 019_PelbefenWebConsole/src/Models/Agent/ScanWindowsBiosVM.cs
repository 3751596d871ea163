namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored bios entry of a Windows hardware scan, filled from ScanWindowsBiosDto by name.
    /// </summary>
    public class ScanWindowsBiosVM : ScanWindowsElementVM
    {
        public string Version => SMBIOSBIOSVersion;
        public string Manufacturer { get; set; }
        public string SMBIOSBIOSVersion { get; set; }
    }
}
