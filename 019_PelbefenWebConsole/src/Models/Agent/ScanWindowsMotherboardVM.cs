namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored motherboard entry of a Windows hardware scan, filled from ScanWindowsMotherboardDto by name.
    /// </summary>
    public class ScanWindowsMotherboardVM : ScanWindowsElementVM
    {
        public string Manufacturer { get; set; }
        public string Product { get; set; }
        public string SerialNumber { get; set; }
    }
}
