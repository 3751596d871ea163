/*
 * Lists device categories. Unknown is 4, so the zero default is Workstation.
 */
namespace Pelbefen.Shared.Network
{
    public enum DeviceType
    {
        Workstation = 0,
        Server = 1,
        Printer = 2,
        NetworkDevice = 3,
        Unknown = 4
    }
}
