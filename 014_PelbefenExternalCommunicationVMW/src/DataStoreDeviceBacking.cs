/*
 * Describes one device behind a datastore by display name, UUID and byte capacity, with a rounded
 * megabyte view of that capacity.
 */
using System;

namespace Pelbefen.ExternalCommunication.VMWare;

public class DataStoreDeviceBacking
{
    // Constructors
    public DataStoreDeviceBacking()
    {
    }

    // Helper Methods
    public int CapacityInMegabytes => Convert.ToInt32((float)Capacity / (1024 * 1024));

    // Properties

    public string? DeviceDisplayName { get; set; }
    public long Capacity { get; set; }
    public string? Uuid { get; set; }
}
