/*
 * Exposes each hardware and software category as a lazy WQL query over one CIM session. Each
 * property returns a fresh iterator, so nothing is queried until enumeration, and enumerating the
 * same property twice sends the query twice. The context owns the session, so results have to be
 * enumerated before Dispose is called.
 */
using Microsoft.Management.Infrastructure;

using Pelbefen.DevicesDiscovery.WMI.Discovery;
using Pelbefen.DevicesDiscovery.WMI.Infrastructure;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.DevicesDiscovery.WMI
{
    public class WmiDeviceDiscoveryContext : IDeviceDiscoveryContext, IDisposable
    {
        /// <summary>
        /// Taken from the caller but disposed by this class's Dispose, so its lifetime ends with
        /// the context's.
        /// </summary>
        private readonly CimSession session;

        public WmiDeviceDiscoveryContext(CimSession cimSession)
        {
            session = cimSession;
        }

        public IEnumerable<ICpu> Processors => session.QueryInstances<WmiCpu>(@"Win32_Processor");

        public IEnumerable<IPhysicalMemory> PhysicalMemory => session.QueryInstances<WmiPhysicalMemory>(@"Win32_PhysicalMemory");

        public IEnumerable<IOperatingSystem> OperatingSystems => session.QueryInstances<WmiOperatingSystem>(@"Win32_OperatingSystem");

        public IEnumerable<IBios> Bios => session.QueryInstances<WmiBios>(@"Win32_BIOS");

        public IEnumerable<IPhysicalDrive> HardDrives => session.QueryInstances<WmiPhysicalDrive>(@"Win32_DiskDrive");

        public IEnumerable<IMotherboard> Motherboards => session.QueryInstances<WmiMotherboard>(@"Win32_BaseBoard");

        public IEnumerable<INetworkAdapter> NetworkAdapters => session.QueryInstances<WmiNetworkAdapter>(@"Win32_NetworkAdapter");

        public IEnumerable<IVideoController> VideoControllers => session.QueryInstances<WmiVideoController>(@"Win32_VideoController");

        public IEnumerable<ILogicalDrive> LogicalDrives => session.QueryInstances<WmiLogicalDrive>(@"Win32_LogicalDisk");

        public IEnumerable<ISystemEnclosure> SystemEnclosures => session.QueryInstances<WmiSystemEnclosure>(@"Win32_SystemEnclosure");

        public IEnumerable<IProduct> Products => session.QueryInstances<WmiProduct>(@"Win32_Product");

        public IEnumerable<IMonitor> Monitors => session.QueryInstances<WmiMonitor>(@"Win32_DesktopMonitor");

        /// <summary>
        /// The LocalAccount filter runs in memory after every Win32_UserAccount row has been
        /// fetched and wrapped, not inside the WQL query.
        /// </summary>
        public IEnumerable<IUserAccount> UserAccounts => session.QueryInstances<WmiUserAccount>(@"Win32_UserAccount").Where(u => u.LocalAccount);

        public void Dispose()
        {
            session.Dispose();
        }
    }
}
