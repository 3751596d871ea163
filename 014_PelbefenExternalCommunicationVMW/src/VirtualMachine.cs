/*
 * Builds a VM record from one of two sources. One is a WMI result, matched by ID against DataStore
 * and Network objects that were already built. The other is a VMware VM view, matched by
 * managed-object ID against raw entity views. In both cases matches ignore case, and references
 * with no match are skipped. ResourcesUsage holds the CPU figures in MHz, and the memory and
 * storage figures in MB.
 */
using VMware.Vim;
using static Pelbefen.ExternalCommunication.VMWare.HyperVInventoryService;

namespace Pelbefen.ExternalCommunication.VMWare
{
    public class VirtualMachine
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<VTagValue> Tags { get; set; }
        public string Notes { get; set; }
        public int Status { get; set; }
        public string DNSName { get; set; }
        public string IPv4Address { get; set; }
        public string OperatingSystem { get; set; }
        public int? CPUCoresNumber { get; set; }
        public ResourcesUsage VMResourcesUsage { get; set; }

        public List<DataStore> DataStores { get; set; }
        public List<Network> Networks { get; set; }
        public List<CustomAttributeValue> CustomAttributes { get; set; }

        public VirtualMachine() { }

        /// <summary>
        /// Reads out information from a WMI result
        /// </summary>
        /// <param name="o"></param>
        /// <param name="datastoreList"></param>
        /// <param name="networkList"></param>
        public VirtualMachine(WMIResultObject o, List<DataStore> datastoreList, List<Network> networkList)
        {
            // These sum the capacity and usage of the matched datastores, and they feed
            // VMResourcesUsage below.
            int capacity = 0, usage = 0;

            Id = o.Name;
            Name = o.ElementName;
            CPUCoresNumber = o.NumberOfProcessors;

            // Only "Running" maps to 1; "Stopped" and every other state map to 0.
            if (o.State == "Stopped")
                Status = 0;
            else if (o.State == "Running")
                Status = 1;
            else
                Status = 0;

            Notes = o.Notes;

            DataStores = new List<DataStore>();
            foreach (WMIDrive wMIDrive in o.Drives)
            {
                // Drives are matched to datastores by ID, ignoring case. For each match a new
                // DataStore is built from it, so the shared list entry is not stored.
                DataStore vTMDataStore = datastoreList.Where(x => x.Id.ToUpper() == wMIDrive.Id.ToUpper()).FirstOrDefault();
                if (vTMDataStore != null)
                {
                    DataStores.Add(new DataStore(vTMDataStore));

                    // For example, two matched datastores of 51200 and 20480 MB give a capacity of
                    // 71680 MB.
                    capacity += vTMDataStore.CapacityInMegabytes;
                    usage += vTMDataStore.UsageInMegabytes;
                }
            }

            // TotalCPUInMhz is not set here and keeps its default of 0.
            VMResourcesUsage = new ResourcesUsage()
            {
                CPUCoresNumber = o.NumberOfProcessors,
                CPUUsageInMhz = o.ProcessorLoad,
                MemorySizeInMegabytes = o.MemoryAvailable,
                MemoryUsageInMegabytes = o.MemoryUsageMB,
                TotalStorageInMegabytes = capacity,
                StorageUsageInMegabytes = usage
            };

            Networks = new List<Network>();
            foreach (WMIVirtualNetworkAdapter wMIVirtualNetworkAdapter in o.Adapters)
            {
                Network network = networkList.Where(x => x.Id.ToUpper() == wMIVirtualNetworkAdapter.Id.ToUpper()).FirstOrDefault();
                if (network != null)
                {
                    Networks.Add(new Network(network));
                }
            }
        }

        /// <summary>
        /// Reads out information from VMware API view object
        /// </summary>
        /// <param name="o"></param>
        /// <param name="datastoreList"></param>
        /// <param name="networkList"></param>
        public VirtualMachine(VMware.Vim.VirtualMachine o, List<EntityViewBase> datastoreList, List<EntityViewBase> networkList)
        {
            Id = o.MoRef.Value;
            Name = o.Name;
            // Stores the numeric value of the power-state enum.
            Status = (int)o.Summary.Runtime.PowerState;
            DNSName = o.Summary.Guest.HostName;
            IPv4Address = o.Summary.Guest.IpAddress;
            OperatingSystem = o.Summary.Guest.GuestFullName;
            CPUCoresNumber = o.Summary.Config.NumCpu;
            Notes = (o.Summary.Config.Annotation);

            // Bytes are converted to MB through float. If Summary or Storage is null,
            // Convert.ToInt32 receives null and returns 0. For example, 10737418240 committed
            // bytes gives 10240 MB.
            int committedDatastoreInMegabytes = Convert.ToInt32((o.Summary?.Storage?.Committed / 1024f / 1024f));
            int uncommittedDatastoreInMegabytes = Convert.ToInt32((o.Summary?.Storage?.Uncommitted / 1024f / 1024f));
            int totalStorageInMegaBytes = committedDatastoreInMegabytes + uncommittedDatastoreInMegabytes;
            VMResourcesUsage = new ResourcesUsage()
            {
                CPUCoresNumber = o.Summary.Config.NumCpu,
                CPUUsageInMhz = o.Summary.QuickStats.OverallCpuUsage,
                MemorySizeInMegabytes = o.Summary.Config.MemorySizeMB,
                MemoryUsageInMegabytes = o.Summary.QuickStats.GuestMemoryUsage,
                TotalStorageInMegabytes = totalStorageInMegaBytes,
                StorageUsageInMegabytes = totalStorageInMegaBytes - uncommittedDatastoreInMegabytes
            };

            DataStores = new List<DataStore>();
            // Unlike on hosts, these datastores are built without device backings.
            foreach (var dataStore in o.Datastore.ToList())
            {
                EntityViewBase vTMDataStore = datastoreList.Where(x => x.MoRef.Value.ToUpper() == dataStore.Value.ToUpper()).FirstOrDefault();
                if (vTMDataStore != null)
                    DataStores.Add(new DataStore((VMware.Vim.Datastore)vTMDataStore));
            }

            Networks = new List<Network>();
            foreach (var network in o.Network.ToList())
            {
                EntityViewBase vMNetwork = networkList.Where(x => x.MoRef.Value.ToUpper() == network.Value.ToUpper()).FirstOrDefault();
                if (vMNetwork != null)
                    Networks.Add(new Network((VMware.Vim.Network)vMNetwork));
            }

            CustomAttributes = new List<CustomAttributeValue>();
            // The definitions are created first and then filled from CustomValue by key, in the
            // same way as on hosts.
            foreach (CustomFieldDef att in o.AvailableField.ToList())
            {
                CustomAttributes.Add(new CustomAttributeValue(att));
            }
            foreach (CustomFieldValue att in o.CustomValue.ToList())
            {
                CustomAttributeValue val = CustomAttributes.Where(x => x.AttributeId == (att.Key.ToString() ?? "")).FirstOrDefault();
                if (val != null)
                    val.Value = att.GetType().GetProperty("Value").GetValue(att)?.ToString() ?? "";
            }
        }
    }

    /// <summary>
    /// Only the VMware host constructor sets TotalCPUInMhz. The nullable fields take their values
    /// directly from the source APIs.
    /// </summary>
    public class ResourcesUsage
    {
        public int TotalCPUInMhz { get; set; }
        public int? CPUCoresNumber { get; set; }
        public int? CPUUsageInMhz { get; set; }
        public int? MemorySizeInMegabytes { get; set; }
        public int? MemoryUsageInMegabytes { get; set; }
        public int TotalStorageInMegabytes { get; set; }
        public int StorageUsageInMegabytes { get; set; }
    }
}
