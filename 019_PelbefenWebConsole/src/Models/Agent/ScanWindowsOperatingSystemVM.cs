namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored operating system entry of a Windows hardware scan, filled from ScanWindowsOperatingSystemDto by name.
    /// </summary>
    public class ScanWindowsOperatingSystemVM : ScanWindowsElementVM
    {
        public string Version { get; set; }

    }
}
