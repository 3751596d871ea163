/*
 * Extends the scan element view model with one nullable flag, _Disallowed, which can be true,
 * false or unset.
 */
using Pelbefen.Web.Console.Models.Agent;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.HardwareScans
{
    public class ScanWindowsUserAccountVM : ScanWindowsElementVM
    {
        public bool? _Disallowed { get; set; }
    }
}
