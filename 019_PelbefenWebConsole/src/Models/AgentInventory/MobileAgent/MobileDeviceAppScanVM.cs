/*
 * Converts an app scan DTO into a list of per-app view models, keeping the DTO's order.
 */
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileDeviceAppScanVM
{
    public List<MobileDeviceAppVM> Applications { get; set; }

    public MobileDeviceAppScanVM()
    {
        
    }

    /// <summary>
    /// Throws if the scan's Applications collection is null; the parameterless constructor leaves
    /// Applications null.
    /// </summary>
    public MobileDeviceAppScanVM(MobileAgentAppScanDto scan)
    {
        Applications = new List<MobileDeviceAppVM>();
        foreach (var app in scan.Applications)
        {
            Applications.Add(new MobileDeviceAppVM(app));
        }
    }
}
