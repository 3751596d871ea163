using System.Linq;

namespace Pelbefen.Shared.DirectoryService
{
    /// <summary>
    /// Per-object-kind counters collected during one directory synchronization run.
    /// </summary>
    public class DirectoryServiceChange
	{
        /// <summary>
        /// Number of added objects
        /// </summary>
		public int Added { get; set; }
        /// <summary>
        /// Number of updated objects
        /// </summary>
		public int Updated { get; set; }
        /// <summary>
        /// Number of disabled objects
        /// </summary>
		public int Disabled { get; set; }
        /// <summary>
        /// Number of objects removed from database
        /// </summary>
		public int Removed { get; set; }
    }
}
