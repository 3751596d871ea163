/*
 * Builds a host record from a VMware HostSystem view and the view lists that were fetched before
 * it. Each VM, datastore and network reference on the host is matched against those lists by its
 * managed-object ID, ignoring case, and any reference with no match is skipped. Each datastore
 * gets its SCSI disk backings from the host storage system, and each network gets a VLAN ID from
 * the port group with the same name. Storage totals are summed after the datastore loop. A second
 * constructor builds a minimal record from a WMI result.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using VMware.Vim;
using static Pelbefen.ExternalCommunication.VMWare.HyperVInventoryService;

namespace Pelbefen.ExternalCommunication.VMWare
{
    public class VMHost
    {
        public string Id { get; set; }
        public int State { get; set; }
        public string Name { get; set; }
        public string Vendor { get; set; }
        public string Model { get; set; }
        public int CPUMhz { get; set; }
        public string CPUModel { get; set; }
        public int CPUCoresNumber { get; set; }
        public int? Uptime { get; set; }

        public ResourcesUsage HostResourcesUsage { get; set; }

        public List<VirtualMachine> Machines { get; set; }
        public List<DataStore> DataStores { get; set; }
        public List<Network> Networks { get; set; }
        public List<CustomAttributeValue> CustomAttributes { get; set; }
        public List<VTagValue> Tags { get; set; }

        public VMHost()
        {
            Machines = new List<VirtualMachine>();
        }

        /// <summary>
        /// Reads out information from VMware API view object
        /// </summary>
        /// <param name="o"></param>
        /// <param name="vmList"></param>
        /// <param name="datastoreList"></param>
        /// <param name="networkList"></param>
        /// <param name="storageSystem"></param>
        public VMHost(HostSystem o, List<EntityViewBase> vmList, List<EntityViewBase> datastoreList, List<EntityViewBase> networkList, HostStorageSystem storageSystem)
        {
            // The managed-object reference value serves as the ID, and VMWareInventoryService
            // later uses it as the key when it asks for the host's tags.
            Id = o.MoRef.Value;
            // Stores the numeric value of the connection-state enum, not its name.
            State = (int)o.Summary.Runtime.ConnectionState;
            Name = o.Name;
            Vendor = o.Summary.Hardware.Vendor;
            Model = o.Summary.Hardware.Model;
            CPUMhz = o.Summary.Hardware.CpuMhz;
            CPUModel = o.Summary.Hardware.CpuModel;
            CPUCoresNumber = o.Summary.Hardware.NumCpuCores;
            Uptime = o.Summary.QuickStats.Uptime;

            // Total CPU is clock speed times core count; for example, 2400 MHz × 16 cores gives
            // 38400 MHz.
            HostResourcesUsage = new ResourcesUsage()
            {
                TotalCPUInMhz = o.Summary.Hardware.CpuMhz * o.Summary.Hardware.NumCpuCores,
                CPUCoresNumber = o.Summary.Hardware.NumCpuCores,
                CPUUsageInMhz = o.Summary.QuickStats.OverallCpuUsage,
                MemorySizeInMegabytes = Convert.ToInt32(o.Summary.Hardware.MemorySize / 1024f / 1024f),
                MemoryUsageInMegabytes = o.Summary.QuickStats.OverallMemoryUsage
            };

            Machines = new List<VirtualMachine>();
            // Each reference is matched by upper-cased MoRef value against vmList. The first match
            // wins, and references missing from the list are dropped without error.
            foreach (var machine in o.Vm.ToList())
            {
                EntityViewBase vm = vmList.Where(x => x.MoRef.Value.ToUpper() == machine.Value.ToUpper()).FirstOrDefault();
                if (vm != null)
                {
                    Machines.Add(new VirtualMachine((VMware.Vim.VirtualMachine)vm, datastoreList, networkList));
                }
            }

            DataStores = new List<DataStore>();
            foreach (var dataStore in o.Datastore.ToList())
            {
                EntityViewBase hostDataStore = datastoreList
                    .Where(x => x.MoRef.Value.ToUpper() == dataStore.Value.ToUpper()).FirstOrDefault();

                if (hostDataStore != null)
                {
                    // The backing devices are resolved before the DataStore is built, because its
                    // constructor takes them.
                    List<DataStoreDeviceBacking> datacoreData = GetDeviceBacking(o, hostDataStore, storageSystem);
                    DataStores.Add(new DataStore((VMware.Vim.Datastore)hostDataStore, datacoreData));
                }
            }

            Networks = new List<Network>();
            foreach (var network in o.Network.ToList())
            {
                EntityViewBase hostNetwork = networkList.Where(x => x.MoRef.Value.ToUpper() == network.Value.ToUpper()).FirstOrDefault();
                if (hostNetwork != null)
                {
                    // The VLAN ID can be null when no port group name matches. It is passed to the
                    // Network as given.
                    string? vlanId = GetVlanId(o, hostNetwork);
                    Networks.Add(new Network((VMware.Vim.Network)hostNetwork, vlanId));
                }
            }

            // This must run after the datastore loop, because it sums the DataStore objects built
            // there; with no datastores both totals are 0.
            HostResourcesUsage.TotalStorageInMegabytes = DataStores.Sum(x => x.CapacityInMegabytes);
            HostResourcesUsage.StorageUsageInMegabytes = DataStores.Sum(x => x.UsageInMegabytes);

            CustomAttributes = new List<CustomAttributeValue>();
            // Definitions are added first so the values loop below can attach to them. A value
            // whose key matches no definition is ignored, and a definition with no value keeps its
            // default.
            foreach (CustomFieldDef att in o.AvailableField.ToList())
            {
                CustomAttributes.Add(new CustomAttributeValue(att));
            }
            foreach (CustomFieldValue att in o.CustomValue.ToList())
            {
                // The integer key is turned into a string to match the AttributeId of the
                // definition.
                CustomAttributeValue val = CustomAttributes.Where(x => x.AttributeId == (att.Key.ToString() ?? "")).FirstOrDefault();
                if (val != null)
                    val.Value = att.GetType().GetProperty("Value").GetValue(att)?.ToString() ?? "";
            }
        }
        /// <summary>
        /// Sets only the ID, the name and an empty VM list; every other list stays null.
        /// </summary>
        public VMHost(WMIResultObject o)
        {
            Id = o.Name;
            Name = o.ElementName;
            Machines = new List<VirtualMachine>();
        }

        /// <summary>
        /// Finds the host port group whose spec name equals the network's name and returns its VLAN
        /// ID as text. Returns null when the entity is not a Network, when no port group matches,
        /// or when any exception occurs while the host's port group config is read.
        /// </summary>
        private string? GetVlanId(HostSystem host, EntityViewBase network)
        {
            if (network is VMware.Vim.Network vmwareNetwork)
            {
                try
                {
                    foreach (HostPortGroup portgroup in host.Config.Network.Portgroup)
                    {
                        if (portgroup.Spec.Name == vmwareNetwork.Name)
                        {
                            var id = portgroup.Spec.VlanId;
                            return id.ToString();
                        }
                    }
                }
                catch
                {
                    return null;
                }

            }
            return null;
        }

        /// <summary>
        /// Returns an empty list for datastores that are not VMFS. For each VMFS extent, it adds
        /// every HostScsiDisk LUN whose canonical name equals the extent's disk name. A datastore
        /// that spans several disks therefore yields several backings.
        /// </summary>
        private List<DataStoreDeviceBacking> GetDeviceBacking(HostSystem host, EntityViewBase dataStore, HostStorageSystem storageSystem)
        {
            List<DataStoreDeviceBacking> dataBackings = new List<DataStoreDeviceBacking>();

            VmfsDatastoreInfo vmfsInfo = ((VMware.Vim.Datastore)dataStore).Info as VmfsDatastoreInfo;
            if (vmfsInfo == null)
            {
                return dataBackings;
            }

            foreach (HostScsiDiskPartition extent in vmfsInfo.Vmfs.Extent)
            {
                string diskName = extent.DiskName;
                foreach (var storageDevice in storageSystem.StorageDeviceInfo.ScsiLun)
                {
                    if (storageDevice.CanonicalName != diskName)
                    {
                        continue;
                    }

                    HostScsiDisk sd = storageDevice as HostScsiDisk;
                    if (sd != null)
                    {
                        string displayName = sd.DisplayName;
                        // Capacity in bytes is the block count times the block size, computed as
                        // long; for example, 2097152 blocks × 512 bytes gives 1073741824 bytes.
                        long capacityInBytes = sd.Capacity.Block * sd.Capacity.BlockSize;

                        dataBackings.Add(new DataStoreDeviceBacking()
                        {
                            DeviceDisplayName = displayName,
                            Capacity = capacityInBytes,
                            Uuid = sd.Uuid
                        });
                    }
                }
            }

            return dataBackings;
        }
    }
}
