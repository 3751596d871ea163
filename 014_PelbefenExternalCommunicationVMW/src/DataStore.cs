/*
 * Holds a datastore's id, name and byte sizes, either read from a vSphere Datastore summary or
 * copied from another DataStore, with an optional list of device backings attached.
 */
using System;
using System.Collections.Generic;
using VMware.Vim;

namespace Pelbefen.ExternalCommunication.VMWare;

public class DataStore
{
    // Constructors
    public DataStore()
    {
    }
    public DataStore(Datastore o, List<DataStoreDeviceBacking>? deviceBacking = null)
    {
        Id = o.MoRef.Value;
        Name = o.Name;
        Capacity = o.Summary.Capacity;
        FreeSpace = o.Summary.FreeSpace;
        DeviceBacking = deviceBacking;
    }
    /// <summary>
    /// Copies only the scalar fields and takes DeviceBacking from the argument, not from o, so
    /// backings are dropped unless passed in again.
    /// </summary>
    public DataStore(DataStore o, List<DataStoreDeviceBacking>? deviceBacking = null)
    {
        Id = o.Id;
        Name = o.Name;
        Capacity = o.Capacity;
        FreeSpace = o.FreeSpace;
        DeviceBacking = deviceBacking;
    }

    // Helper Methods
    public int CapacityInMegabytes => Convert.ToInt32((float)Capacity / (1024 * 1024));

    // Helper Methods
    public int FreeSpaceInMegabytes => Convert.ToInt32((float)FreeSpace / (1024 * 1024));

    // Helper Methods
    public int UsageInMegabytes => CapacityInMegabytes - FreeSpaceInMegabytes;

    // Properties
    public string? Id { get; set; }
    public string? Name { get; set; }
    /// <summary>
    /// Capacity and FreeSpace are bytes; the megabyte helpers divide by 1048576 as float and round,
    /// so 1610612736 bytes gives 1536, and usage is the difference of the two rounded values.
    /// </summary>
    public long Capacity { get; set; }
    public long FreeSpace { get; set; }

    public List<DataStoreDeviceBacking>? DeviceBacking { get; set; }
}
