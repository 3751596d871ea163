namespace Pelbefen.Web.Console.Models.RemoteDesktops;

/// <summary>
/// Which entries the remote connection split button offers (VNC always), and whether the button
/// is hidden.
/// </summary>
public class RemoteConnectionButtonConfigurationVM
{
    public bool TeamViewerEnabled { get; set; }

    public bool MeshCommanderEnabled { get; set; }

    public bool RDPEnabled { get; set; }

    public bool MSRAEnabled { get; set; }

    public bool MZPEnabled { get; set; }

    public bool Hidden { get; set; }
}
