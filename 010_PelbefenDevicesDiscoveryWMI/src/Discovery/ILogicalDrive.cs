/*
 * Reports a logical drive's free and total space as ByteSize values.
 */
using ByteSizeLib;

namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface ILogicalDrive : IWMIElement
{
    ByteSize FreeSpace { get; }
    ByteSize Size { get; }
}
