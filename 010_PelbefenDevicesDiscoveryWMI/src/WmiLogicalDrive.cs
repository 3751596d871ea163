/*
 * Turns a logical disk's byte counts into ByteSize values; a missing count becomes 0 bytes.
 */
using ByteSizeLib;

using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiLogicalDrive : WmiObject, ILogicalDrive
    {
        public ByteSize Size => ByteSize.FromBytes((double)Property<ulong>());

        public ByteSize FreeSpace => ByteSize.FromBytes((double)Property<ulong>());
    }
}
