namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// Fields every scanned component shares; ScanWindowsId links it to its hardware scan.
    /// </summary>
    public class ScanWindowsElementVM
    {
        /// <summary>
        /// The scan the element belongs to, when the API sends it (summary grids show its date and
        /// agent).
        /// </summary>
        public ScanWindowsHardwareVM? ScanWindows { get; set; }
        public DateTime? ScanDate => ScanWindows?.ScanDate;
        public AgentVM? Agent => ScanWindows?.Agent;
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime InstallDate { get; set; }
        public string Caption { get; set; }
        public string Status { get; set; }
        public Guid ScanWindowsId { get; set; }
    }
}
