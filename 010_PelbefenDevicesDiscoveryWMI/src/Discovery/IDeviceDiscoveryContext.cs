/*
 * Gathers one sequence for each kind of discovered hardware and software element, from processors
 * to user accounts, behind a single disposable context. The owner disposes the context once the
 * sequences, and the elements taken from them, are no longer in use.
 */
namespace Pelbefen.DevicesDiscovery.WMI.Discovery;

public interface IDeviceDiscoveryContext : IDisposable
{
    IEnumerable<ICpu> Processors { get; }
    IEnumerable<IPhysicalMemory> PhysicalMemory { get; }
    IEnumerable<IOperatingSystem> OperatingSystems { get; }
    IEnumerable<IBios> Bios { get; }
    IEnumerable<IPhysicalDrive> HardDrives { get; }
    IEnumerable<IMotherboard> Motherboards { get; }
    IEnumerable<INetworkAdapter> NetworkAdapters { get; }
    IEnumerable<IVideoController> VideoControllers { get; }
    IEnumerable<ILogicalDrive> LogicalDrives { get; }
    IEnumerable<ISystemEnclosure> SystemEnclosures { get; }
    IEnumerable<IProduct> Products { get; }
    IEnumerable<IMonitor> Monitors { get; }
    IEnumerable<IUserAccount> UserAccounts { get; }
}
