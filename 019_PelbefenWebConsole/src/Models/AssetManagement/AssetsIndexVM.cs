/*
 * Model for the assets index page. It holds the asset grid, a scanned software application name
 * and version, and a dictionary of application names keyed by Guid.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.AssetManagement
{
    public class AssetsIndexVM
    {
        public string ScanSoftwareApplicationName { get; set; }
        public string ScanSoftwareApplicationVersion { get; set; }
        public Dictionary<Guid, string> ScanSoftwareApplicationNames { get; set; }
        public IGridReport AssetGrid { get; set; }
    }
}
