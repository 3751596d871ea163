/*
 * Lists how a device type is recognised, with fixed values 0 to 4.
 */
namespace Pelbefen.Shared.Network
{
    public enum DeviceTypeRecognitionMethod
    {
        MacAddress = 0,
        HostName = 1,
        SNMP = 2,
        WMI = 3,
        OpenTCPPorts = 4

    }
}
