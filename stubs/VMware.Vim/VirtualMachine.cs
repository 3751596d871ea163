// Stands in for VMware.Vim's VirtualMachine, Datastore, Network and ClusterComputeResource views and their
// data objects (vSphere Web Services SDK client of VMware PowerCLI): plain data, only the members the project reads.
namespace VMware.Vim;

public enum VirtualMachinePowerState
{
    poweredOff = 0,
    poweredOn = 1,
    suspended = 2
}

public class VirtualMachine : ManagedEntity
{
    public VirtualMachineSummary Summary { get; set; }
    /// <summary>
    /// These arrays, like Extent and Host below, start empty in this stub, whereas VMware.Vim
    /// leaves an unset array property null.
    /// </summary>
    public ManagedObjectReference[] Datastore { get; set; } = [];
    public ManagedObjectReference[] Network { get; set; } = [];
}

public class VirtualMachineSummary
{
    public VirtualMachineRuntimeInfo Runtime { get; set; }
    public VirtualMachineGuestSummary Guest { get; set; }
    public VirtualMachineConfigSummary Config { get; set; }
    public VirtualMachineStorageSummary Storage { get; set; }
    public VirtualMachineQuickStats QuickStats { get; set; }
}

public class VirtualMachineRuntimeInfo
{
    public VirtualMachinePowerState PowerState { get; set; }
}

public class VirtualMachineGuestSummary
{
    public string HostName { get; set; }
    public string IpAddress { get; set; }
    public string GuestFullName { get; set; }
}

public class VirtualMachineConfigSummary
{
    public int? NumCpu { get; set; }
    public int? MemorySizeMB { get; set; }
    public string Annotation { get; set; }
}

public class VirtualMachineStorageSummary
{
    public long Committed { get; set; }
    public long Uncommitted { get; set; }
}

public class VirtualMachineQuickStats
{
    public int? OverallCpuUsage { get; set; }
    public int? GuestMemoryUsage { get; set; }
}

public class Datastore : ManagedEntity
{
    public DatastoreSummary Summary { get; set; }
    public DatastoreInfo Info { get; set; }
}

public class DatastoreSummary
{
    public long Capacity { get; set; }
    public long FreeSpace { get; set; }
}

public class DatastoreInfo
{
}

public class VmfsDatastoreInfo : DatastoreInfo
{
    public HostVmfsVolume Vmfs { get; set; }
}

public class HostVmfsVolume
{
    public HostScsiDiskPartition[] Extent { get; set; } = [];
}

public class HostScsiDiskPartition
{
    public string DiskName { get; set; }
}

public class Network : ManagedEntity
{
}

public class ClusterComputeResource : ManagedEntity
{
    public ManagedObjectReference[] Host { get; set; } = [];
}
