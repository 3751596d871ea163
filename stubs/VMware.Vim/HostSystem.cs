// Stands in for VMware.Vim's HostSystem view and its summary, network and storage data objects
// (vSphere Web Services SDK client of VMware PowerCLI): plain data, only the members the project reads.
namespace VMware.Vim;

public enum HostSystemConnectionState
{
    connected = 0,
    notResponding = 1,
    disconnected = 2
}

public class HostSystem : ManagedEntity
{
    public HostListSummary Summary { get; set; }
    public HostConfigInfo Config { get; set; }
    public HostConfigManager ConfigManager { get; set; }
    /// <summary>
    /// These arrays, like Portgroup and ScsiLun below, start empty in this stub, whereas VMware.Vim
    /// leaves an array property that the server did not send null.
    /// </summary>
    public ManagedObjectReference[] Vm { get; set; } = [];
    public ManagedObjectReference[] Datastore { get; set; } = [];
    public ManagedObjectReference[] Network { get; set; } = [];
}

public class HostListSummary
{
    public HostRuntimeInfo Runtime { get; set; }
    public HostHardwareSummary Hardware { get; set; }
    public HostListSummaryQuickStats QuickStats { get; set; }
}

public class HostRuntimeInfo
{
    public HostSystemConnectionState ConnectionState { get; set; }
}

public class HostHardwareSummary
{
    public string Vendor { get; set; }
    public string Model { get; set; }
    public string CpuModel { get; set; }
    public int CpuMhz { get; set; }
    public short NumCpuCores { get; set; }
    public long MemorySize { get; set; }
}

public class HostListSummaryQuickStats
{
    public int? OverallCpuUsage { get; set; }
    public int? OverallMemoryUsage { get; set; }
    public int? Uptime { get; set; }
}

public class HostConfigInfo
{
    public HostNetworkInfo Network { get; set; }
}

public class HostNetworkInfo
{
    public HostPortGroup[] Portgroup { get; set; } = [];
}

public class HostPortGroup
{
    public HostPortGroupSpec Spec { get; set; }
}

public class HostPortGroupSpec
{
    public string Name { get; set; }
    public int VlanId { get; set; }
}

public class HostConfigManager
{
    public ManagedObjectReference StorageSystem { get; set; }
}

public class HostStorageSystem : ViewBase
{
    public HostStorageDeviceInfo StorageDeviceInfo { get; set; }
}

public class HostStorageDeviceInfo
{
    public ScsiLun[] ScsiLun { get; set; } = [];
}

public class ScsiLun
{
    public string CanonicalName { get; set; }
    public string DisplayName { get; set; }
    public string Uuid { get; set; }
}

public class HostScsiDisk : ScsiLun
{
    public HostDiskDimensionsLba Capacity { get; set; }
}

public class HostDiskDimensionsLba
{
    public int BlockSize { get; set; }
    public long Block { get; set; }
}
