/*
 * Pairs an app list with a class name string for a parameters view.
 */
namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileDeviceAppsParamsVM
{
    public List<MobileDeviceAppVM> Applications { get; set; }
    public string ParamsClassName { get; set; }
}
