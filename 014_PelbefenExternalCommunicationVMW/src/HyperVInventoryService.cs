/*
 * Builds an inventory for one Hyper-V host by querying its root\virtualization\v2 WMI namespace
 * with the supplied credentials. GetElements reads every Msvm_ComputerSystem row, attaches its
 * logical disks and Ethernet port allocations, then merges Msvm_SummaryInformation rows matched by
 * Name. TryGetHosts takes the entry whose Name equals its server as the host, pools every entry's
 * drives and adapters into that host's datastores and networks, and turns entries on the same
 * server into VirtualMachine objects. Clusters are always empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System;

namespace Pelbefen.ExternalCommunication.VMWare;

public class HyperVInventoryService : VMInventoryServiceBase
{
    // Fields
    private string hostAddressOrName;

    // Constructors
    public HyperVInventoryService(string username, string password, string hostAddressOrName) : base(username, password){
        // Sets the inherited userName and password that GetElements hands to ConnectionOptions;
        // hostAddressOrName is both the machine in the WMI path and the fallback host name.
        this.userName = username;
        this.password = password;
        this.hostAddressOrName = hostAddressOrName;
    }

    // Public Functions
    public override List<VMHost> TryGetHosts(){
        List<VMHost> hosts = new();
        // Each call opens a new WMI connection and reruns every query; connection and query
        // failures in GetElements reach the caller.
        var wmiResults = GetElements();
        // This placeholder is filled below but never added to hosts, so when no entry is a host
        // the returned list is empty.
        VMHost host = new VMHost(){
            Name = hostAddressOrName
        };
        // IsHost means Name equals the __SERVER value ignoring case; the first such entry becomes
        // the host.
        var exactHost = wmiResults.Where(x => x.IsHost).FirstOrDefault();
        if(exactHost != null){
            host = new VMHost(exactHost);
            hosts.Add(host);
        }
        // Datastores come from the drives of every entry, host and guests alike, not only the
        // host's own disks.
        host.DataStores = new();
        foreach(var v in wmiResults)
        {
            foreach(var d in v.Drives)
            {
                if(d != null)
                {
                    host.DataStores.Add(new DataStore(){
                        Id = d.Id,
                        Name = d.Name,
                        Capacity = (long)d.TotalSizeBytes,
                        FreeSpace = (long)d.FreeSpaceBytes
                    });
                }
            }
        }
        // Networks likewise gather the port allocations of every entry, each keyed by its
        // InstanceID.
        host.Networks = new();
        foreach(var v in wmiResults)
        {
            foreach(var a in v.Adapters)
            {
                if(a != null)
                {
                    host.Networks.Add(new Network(){
                        Id = a.Id,
                        Name = a.AdapterName
                    });
                }
            }
        }
        // Guests are non-host entries whose __SERVER matches host.Id ignoring case, with a null Id
        // compared as an empty string; each VirtualMachine receives the full pooled datastore and
        // network lists.
        host.Machines = wmiResults
            .Where(x => x.IsHost == false && x.IsHostedOn(host.Id ?? ""))
            .Select(x => new VirtualMachine(x, host.DataStores, host.Networks)).ToList();
        // Holds zero or one host.
        return hosts;
    }
    public override List<Cluster> TryGetClusters(){
        // Hyper-V over WMI exposes no cluster, so nothing is returned here
        return new();
    }

    // Supporting Functions
    private List<WMIResultObject> GetElements(){
        // Returns one entry per Msvm_ComputerSystem row in query order, each with drives and
        // adapters attached and summary fields merged where a summary row has the same Name.
        List<WMIResultObject> results = new();

        // 1. Setup security context
        ConnectionOptions options = new ConnectionOptions();
        options.Username = this.userName;
        options.Password = this.password;
        // PacketPrivacy encrypts the DCOM traffic and Impersonate lets the remote side act under
        // the supplied account.
        options.Impersonation = ImpersonationLevel.Impersonate;
        options.Authentication = AuthenticationLevel.PacketPrivacy;
        options.EnablePrivileges = true;
        // 2. Establish path
        ManagementScope scope = new ManagementScope(@"\\" + this.hostAddressOrName + @"\root\virtualization\v2", options);
        // Connect throws if the host is unreachable or the credentials are rejected; nothing here
        // catches it.
        scope.Connect();
        // 3. Gather virtual machines
        ObjectQuery query = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem");
        var searcher = new ManagementObjectSearcher(scope, query);
        var allVms =  searcher.Get();
        foreach (ManagementObject queryObj in allVms)
        {
            // Name joins summary rows to this entry and is what IsHost compares with the __SERVER
            // system property.
            var computerName = TryGetPropertyValue(queryObj, "Name")?.ToString() ?? "";
            var wmi = new WMIResultObject()
            {
                Name = computerName,
                ElementName = TryGetPropertyValue(queryObj,"ElementName")?.ToString() ?? "",
                Server = TryGetSystemPropertyValue(queryObj,"SERVER")?.ToString() ?? "",
                
            };
           
            // Get logical drives
            var driveObjectQuery = new RelatedObjectQuery(queryObj.Path.Path, "Msvm_LogicalDisk");
            // Each Msvm_LogicalDisk associated with this computer system becomes one WMIDrive.
            foreach (ManagementObject driveObj in new ManagementObjectSearcher(scope, driveObjectQuery).Get())
            {
                // Extract block info
                ulong blockSizeUInt64 = 0;
                ulong numberOfBlocksUInt64 = 0;
                ulong consumableBlocksUInt64 = 0;
                bool hasConsumableBlocks = false;
                // Missing or unparsable block values stay 0, which later leaves the size at 0.
                if (driveObj["BlockSize"] != null && ulong.TryParse(driveObj["BlockSize"]?.ToString(), out var blockSizeParsed))
                    blockSizeUInt64 = blockSizeParsed;
                if (driveObj["NumberOfBlocks"] != null && ulong.TryParse(driveObj["NumberOfBlocks"]?.ToString(), out var numberOfBlocksParsed))
                    numberOfBlocksUInt64 = numberOfBlocksParsed;
                if (driveObj["ConsumableBlocks"] != null && ulong.TryParse(driveObj["ConsumableBlocks"]?.ToString(), out var consumableBlocksParsed))
                {
                    // A ConsumableBlocks of 0 counts as absent, so free space stays 0 and the note
                    // says free is unknown.
                    if (consumableBlocksParsed > 0)
                    {
                        consumableBlocksUInt64 = consumableBlocksParsed;
                        hasConsumableBlocks = true;
                    }
                }

                // Calculate total bytes (checked multiply, throws on overflow)
                ulong totalSizeBytes = 0;
                if (blockSizeUInt64 > 0 && numberOfBlocksUInt64 > 0)
                {
                    // BlockSize 512 and NumberOfBlocks 4194304 give 2147483648 bytes; an
                    // overflowing product throws OverflowException, which nothing in GetElements
                    // catches.
                    totalSizeBytes = checked(blockSizeUInt64 * numberOfBlocksUInt64);
                }

                // Calculate free bytes only if ConsumableBlocks is available and meaningful
                ulong freeBytes = 0;
                if (hasConsumableBlocks && blockSizeUInt64 > 0)
                {
                    // For example, 1000 consumable blocks of 4096 bytes give 4096000 free bytes.
                    freeBytes = checked(consumableBlocksUInt64 * blockSizeUInt64);
                }

                // Store structured info
                wmi.Drives.Add(new WMIDrive
                {
                    Id = driveObj["DeviceID"]?.ToString() ?? driveObj["SystemName"]?.ToString() ?? "Unknown",
                    Name = driveObj["Name"]?.ToString() ?? "Unknown",
                    TotalSizeBytes = totalSizeBytes,
                    FreeSpaceBytes = freeBytes,
                    Note = hasConsumableBlocks ? "Free computed from ConsumableBlocks" : "Free unknown (ConsumableBlocks not provided)"
                });
            }

            // Get virtual network adapters
            var vmSettingQuery = new RelatedObjectQuery(queryObj.Path.Path, "Msvm_VirtualSystemSettingData");
            // Adapters are reached in two hops, computer system to its setting data and then each
            // setting's Ethernet port allocations; every related settings object adds its own,
            // with no deduplication.
            foreach (ManagementBaseObject settingData in new ManagementObjectSearcher(scope, vmSettingQuery).Get())
            {
                var networkAdapterQuery = new RelatedObjectQuery(((ManagementObject)settingData).Path.Path, "Msvm_EthernetPortAllocationSettingData");

                foreach (ManagementObject adapter in new ManagementObjectSearcher(scope, networkAdapterQuery).Get())
                {
                    // A failure reading one adapter is swallowed so the others still load.
                    try
                    {
                        string? adapterName = adapter["ElementName"]?.ToString();
                        string? iid = adapter["InstanceID"]?.ToString();
                        wmi.Adapters.Add(new WMIVirtualNetworkAdapter(){
                            Id = iid,
                            AdapterName = adapterName
                        });
                    }
                    catch(Exception)
                    {

                    }
                }
            }
            // The entry is stored before any summary data exists; the loop below fills State,
            // memory, CPU and other fields.
            results.Add(wmi);
        }
        // 4. Gather VM summary (some maybe specific to host)
        ObjectQuery summaryQuery = new ObjectQuery("SELECT * FROM Msvm_SummaryInformation");
        // Summary rows come from a separate namespace-wide query and join entries by exact,
        // case-sensitive Name; rows with no match are ignored.
        var summarySearcher = new ManagementObjectSearcher(scope, summaryQuery);
        // Each entry is parsed inside its own try so one failure doesn't stop the rest
        foreach (ManagementObject vm in summarySearcher.Get())
        {
            try
            {
            // 5. Start processing the result
            var name = vm["Name"]?.ToString() ?? "";
            var elementName = vm["ElementName"]?.ToString();
            var existing = results.Where( x => x.Name == name).FirstOrDefault();
            if(existing != null)
            {
                existing.State = GetVmState(vm["EnabledState"]);
                existing.MemoryAvailable = ConvertToInt(vm["MemoryUsage"]);
                // MemoryAvailable on the entry holds the summary's MemoryUsage, and the summary's
                // MemoryAvailable is used as a percentage of it: 4096 and 25 give 4096 -
                // 4096*25/100 = 3072, with integer division truncating.
                existing.MemoryUsageMB = existing.MemoryAvailable - (((existing.MemoryAvailable) * ConvertToInt(vm["MemoryAvailable"])) / 100);
                existing.NumberOfProcessors = ConvertToInt(vm["NumberOfProcessors"]);
                existing.ProcessorLoad = ConvertToInt(vm["ProcessorLoad"]);
                // The value is read as seconds; anything outside int range becomes 0 through
                // ConvertToInt.
                existing.Uptime = TimeSpan.FromSeconds(ConvertToInt(vm["UpTime"]));
                existing.HostComputerSystemName = vm["HostComputerSystemName"]?.ToString() ?? "";
                existing.GuestOperatingSystem = vm["GuestOperatingSystem"]?.ToString() ?? "";
                existing.Notes = vm["Notes"]?.ToString() ?? "";
                existing.Version = vm["Version"]?.ToString() ?? "";
            }
            }
            catch(Exception ex)
            {
                // The failing row is logged and skipped; fields already assigned on the entry
                // before the error keep their values.
                System.Console.WriteLine("Error while processing VM: " + ex.Message);
            }

        }
        return results;
    }

    /// <summary>
    /// Unlisted codes keep their number, so 6 gives "Unknown (6)"; a non-numeric value makes
    /// Convert.ToInt32 throw into the caller's catch.
    /// </summary>
    private static string GetVmState(object stateObj)
    {
        if (stateObj == null) return "Unknown";
        int state = Convert.ToInt32(stateObj);

        return state switch
        {
            2                                                                       => "Running",
            3                                                                       => "Stopped",
            32768                                                                   => "Paused",
            32769                                                                   => "Suspended",
            32770                                                                   => "Starting",
            32771                                                                   => "Snapshotting",
            _                                                                       => $"Unknown ({state})"
        };
    }
    /// <summary>
    /// Parses the string form, giving 0 for null, non-integers such as "12.5" and values outside
    /// int range such as "3000000000".
    /// </summary>
    private static int ConvertToInt(object value)
    {
        if (value == null) return 0;
        if (int.TryParse(value.ToString(), out int result))
            return result;
        return 0;
    }

    // Helper to safely get property values
    private object? TryGetPropertyValue(ManagementObject o, string propertyName)
    {
        try
        {
            // A ManagementException, such as for an unknown property name, yields null so the
            // caller's empty-string default applies.
            return o.GetPropertyValue(propertyName);
        }
        catch (ManagementException)
        {
            // Property not found or inaccessible
            return null;
        }
    }

    // Helper to safely get system property values
    private object? TryGetSystemPropertyValue(ManagementObject o, string propertyName)
    {
        try
        {
            // Reads the __SERVER system property, the machine that returned the object, which
            // IsHost and IsHostedOn compare against.
            return o.SystemProperties["__SERVER"]?.Value;
        }
        catch (ManagementException)
        {
            // System property not found or inaccessible
            return null;
        }
    }

    /// <summary>
    /// Raw disk sizes in bytes; Note records whether FreeSpaceBytes came from ConsumableBlocks.
    /// </summary>
    public class WMIDrive
    {
        public WMIDrive(){}
        public string? Id { get; set; }
        public string? Name { get; set; }
        public ulong TotalSizeBytes { get; set; }
        public ulong FreeSpaceBytes { get; set; }
        public string? Note { get; set; }
    }


    /// <summary>
    /// One Ethernet port allocation, with InstanceID as Id and ElementName as AdapterName, either
    /// possibly null.
    /// </summary>
    public class WMIVirtualNetworkAdapter
    {
        public WMIVirtualNetworkAdapter(){}
        public string? Id { get; set; }
        public string? AdapterName { get; set; }
    }
    /// <summary>
    /// Carries one computer system's identity, summary metrics, drives and adapters from
    /// GetElements to TryGetHosts.
    /// </summary>
    public class WMIResultObject
    {
        public string? Name { get; set; }
        public string? ElementName { get; set; }
        public string? Server { get; set; }
        public string? State { get; set; }
        public int NumberOfProcessors { get; set; }
        public int ProcessorLoad { get; set; }
        public int MemoryUsageMB { get; set; }
        public int MemoryAvailable { get; set; }
        public TimeSpan Uptime { get; set; }
        public string? HostComputerSystemName { get; set; }
        public string? GuestOperatingSystem { get; set; }
        public string? Notes { get; set; }
        public string? Version { get; set; }
        public override string ToString()
        {
            return $"{Name} | State: {State} | CPU: {ProcessorLoad}% | RAM: {MemoryUsageMB} MB | Procs: {NumberOfProcessors} | Uptime: {Uptime}";
        }

        /// <summary>
        /// GetElements sets Name and Server to at least empty strings, so an entry whose name and
        /// server both came back empty counts as a host.
        /// </summary>
        public bool IsHost => Server == null ? false : Server.ToUpper() == Name!.ToUpper();
        public bool IsHostedOn(string host) => Server == null ? false : Server.ToUpper() == host.ToUpper();

        /// <summary>
        /// Both lists start empty so GetElements can add to them without null checks.
        /// </summary>
        public List<WMIDrive> Drives { get; set; } = new();

        public List<WMIVirtualNetworkAdapter> Adapters { get; set; } = new(); 
    }
}
