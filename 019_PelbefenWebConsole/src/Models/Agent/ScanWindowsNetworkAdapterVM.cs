namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored network adapter entry of a Windows hardware scan, filled from ScanWindowsNetworkAdapterDto by name.
    /// </summary>
    public class ScanWindowsNetworkAdapterVM : ScanWindowsElementVM
    {

    }
}
