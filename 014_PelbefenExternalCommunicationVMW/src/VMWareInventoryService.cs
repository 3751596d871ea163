/*
 * Fetches hosts or clusters from the VMware SDK endpoint at serviceUrl plus "sdk", using the
 * stored credentials. Each public call opens its own client, connects, logs in, gathers data and
 * disconnects in finally, whatever the outcome. Any exception at any step is logged and turns into
 * an empty list, so callers cannot tell a failure from an empty inventory. For hosts, tags are
 * then added to each host and its VMs through VCenterTagApiHelper, which uses the same URL and
 * credentials.
 */
using Flurl;
using Microsoft.Extensions.Logging;
using System.Collections.Specialized;
using VMware.Vim;

namespace Pelbefen.ExternalCommunication.VMWare
{
    public class VMWareInventoryService : VMInventoryServiceBase
    {
        private string serviceUrl;
        private readonly ILogger logger;

        public VMWareInventoryService(string username, string password, string serviceUrl, ILogger logger) : base(username, password)
        {
            userName = username;
            this.password = password;
            this.serviceUrl = serviceUrl;
            this.logger = logger;
        }

        public override List<Cluster> TryGetClusters()
        {
            VimClient services = null;
            try
            {
                services = new VimClientImpl();
                services.ServiceTimeout = 200000;
                LogDebug("[TryGetClusters] Connection attempt to " + serviceUrl + "/sdk started!");
                // Flurl's AppendPathSegment joins "sdk" to the URL with a single separator.
                services.Connect(serviceUrl.AppendPathSegment("sdk"));
                LogDebug("[TryGetClusters] Connected to " + serviceUrl + "/sdk!");

                LogDebug("[TryGetClusters] Authorization attempt to " + serviceUrl + "/sdk started!");
                services.Login(userName, password);
                LogDebug("[TryGetClusters] Authorized to " + serviceUrl + "/sdk!");

                // The data is read while the session is still open. The finally block disconnects
                // only after this return value has been computed.
                return GetClusters(services);
            }
            catch (Exception e)
            {
                // The whole exception, including its stack trace, is logged at error level before
                // the empty result is returned.
                logger.LogError(e.ToString());
                return new List<Cluster>();
            }
            finally
            {
                // The client is null only if the client constructor threw, so Disconnect is
                // skipped in that case.
                if (services != null)
                    services.Disconnect();
            }
        }

        public override List<VMHost> TryGetHosts()
        {
            VimClient services = null;
            try
            {
                services = new VimClientImpl();
                services.ServiceTimeout = 200000;
                LogDebug("[TryGetHosts] Connection attempt to " + serviceUrl + "/sdk started!");
                services.Connect(serviceUrl.AppendPathSegment("sdk"));
                LogDebug("[TryGetHosts] Connected to " + serviceUrl + "/sdk!");

                LogDebug("[TryGetHosts] Authorization attempt to " + serviceUrl + "/sdk started!");
                services.Login(userName, password);
                LogDebug("[TryGetHosts] Authorized to " + serviceUrl + "/sdk!");

                var hosts = GetHosts(services);
                VCenterTagApiHelper tagHelper = new VCenterTagApiHelper(serviceUrl, userName, password);
                // Tag categories are fetched only when at least one host was found. They are
                // fetched once and shared by every VTagValue, which uses the list to find its
                // category by ID.
                if (hosts.Count > 0)
                {
                    var categories = tagHelper.GetCategoryTags();
                    List<VCategoryTagValue> categoryTags = new List<VCategoryTagValue>();
                    foreach (var category in categories)
                    {
                        categoryTags.Add(new VCategoryTagValue(category));
                    }

                    foreach (var host in hosts)
                    {
                        host.Tags = new List<VTagValue>();
                        // Host.Id is the managed-object value, and "HostSystem" is passed as the
                        // object type. This makes one tag request per host.
                        var tags = tagHelper.GetTagsForVm(host.Id, "HostSystem");
                        foreach (var tag in tags)
                        {
                            host.Tags.Add(new VTagValue(tag, host.Id, categoryTags));
                        }

                        // Each VM on the host gets its own tag request, with "VirtualMachine" as
                        // the type. The number of calls grows with the number of VMs.
                        foreach (var machine in host.Machines)
                        {
                            machine.Tags = new List<VTagValue>();
                            var vmTags = tagHelper.GetTagsForVm(machine.Id, "VirtualMachine");
                            foreach (var vmTag in vmTags)
                            {
                                machine.Tags.Add(new VTagValue(vmTag, machine.Id, categoryTags));
                            }
                        }
                    }
                }

                return hosts;
            }
            catch (Exception e)
            {
                logger.LogError(e.ToString());
                return new List<VMHost>();
            }
            finally
            {
                if (services != null)
                    services.Disconnect();
            }
        }

        private void LogDebug(string log)
        {
            // Adds a fixed class prefix, so these messages can be told apart in a shared log.
            logger.LogDebug("[VMWareInventoryService] " + log);
        }

        /// <summary>
        /// GetHosts runs in full first, including the VM, datastore and network lookups. The
        /// complete host list is then passed to the constructor of every cluster.
        /// </summary>
        private List<Cluster> GetClusters(VimClient services)
        {
            List<Cluster> clusters = new List<Cluster>();
            var hosts = GetHosts(services);
            // The cluster views are fetched with an empty filter collection.
            var resources = services.FindEntityViews(typeof(ClusterComputeResource), null, new NameValueCollection(), null);
            foreach (EntityViewBase view in resources)
            {
                ClusterComputeResource cluster = (ClusterComputeResource)view;
                clusters.Add(new Cluster(cluster, hosts));
            }
            return clusters;
        }

        /// <summary>
        /// Fetches all hosts, VMs, datastores and networks once each, and every VMHost matches its
        /// references against these shared lists. This avoids a lookup per reference. Only the
        /// storage system view is fetched separately, once per host.
        /// </summary>
        private List<VMHost> GetHosts(VimClient services)
        {
            List<VMHost> hosts = new List<VMHost>();
            List<EntityViewBase> hostList = services.FindEntityViews(typeof(HostSystem), null, null, null);
            NameValueCollection propertyColl = new NameValueCollection();
            List<EntityViewBase> vmList = services.FindEntityViews(typeof(VMware.Vim.VirtualMachine), null, propertyColl, null);
            List<EntityViewBase> datastoreList = services.FindEntityViews(typeof(Datastore), null, propertyColl, null);
            List<EntityViewBase> networkList = services.FindEntityViews(typeof(VMware.Vim.Network), null, propertyColl, null);

            foreach (EntityViewBase view in hostList)
            {
                HostSystem host = (HostSystem)view;
                // The storage-system reference from the host's config manager is resolved into a
                // view with a separate GetView call.
                HostStorageSystem storageSystem = (HostStorageSystem)services.GetView(host.ConfigManager.StorageSystem, null);

                VMHost vHost = new VMHost(host, vmList, datastoreList, networkList, storageSystem);
                hosts.Add(vHost);
            }
            return hosts;
        }
    }
}
