/*
 * One video controller entry of a Windows scan, adding two read-only values derived from the
 * stored adapter and mode data.
 */
namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored video controller entry of a Windows hardware scan, filled from ScanWindowsVideoControllerDto by name.
    /// </summary>
    public class ScanWindowsVideoControllerVM : ScanWindowsElementVM
    {
        /// <summary>
        /// AdapterRAM is divided by 1024³ and rounded to two decimals. For example, 4294967295
        /// gives 4 and 2147483648 gives 2.
        /// </summary>
        public double MemoryInGB => Math.Round(AdapterRAM / (1024d * 1024d * 1024d), 2);
        /// <summary>
        /// A null or empty VideoModeDescription falls back to the current resolution, for example
        /// "1920 x 1080".
        /// </summary>
        public string DisplayVideoMode => !string.IsNullOrEmpty(VideoModeDescription) ? VideoModeDescription : $"{CurrentHorizontalResolution} x {CurrentVerticalResolution}";
        public string AdapterCompatibility { get; set; }
        public string AdapterDACType { get; set; }
        public uint AdapterRAM { get; set; }
        public uint CurrentBitsPerPixel { get; set; }
        public uint CurrentHorizontalResolution { get; set; }
        public ulong CurrentNumberOfColors { get; set; }
        public uint CurrentRefreshRate { get; set; }
        public uint CurrentVerticalResolution { get; set; }
        public string DriverVersion { get; set; }
        public string VideoModeDescription { get; set; }
        public string VideoProcessor { get; set; }
    }
}
