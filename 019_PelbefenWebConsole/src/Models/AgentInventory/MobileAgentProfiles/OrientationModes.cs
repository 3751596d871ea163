namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    /// <summary>
    /// Locked screen orientation of a kiosk profile (KioskProfileParamsVM.LockedOrientation). The
    /// kiosk view's list stores 0 for no lock, so the device keeps its natural orientation.
    /// </summary>
    public enum OrientationModes
    {
        LockNatural = 0,
    }
}
