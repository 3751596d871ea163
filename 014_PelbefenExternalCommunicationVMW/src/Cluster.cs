/*
 * Wraps a vSphere cluster compute resource as a plain object with its managed object id and name,
 * and links the already built host objects that belong to it.
 */
using System.Collections.Generic;
using System.Linq;
using VMware.Vim;

namespace Pelbefen.ExternalCommunication.VMWare;

public class Cluster
{
    // Constructors
    public Cluster()
    {
        Hosts = [];
    }
    public Cluster(ClusterComputeResource o, List<VMHost> hostList)
    {
        Id = o.MoRef.Value;
        Name = o.Name;
        Hosts = [];
        foreach(var h in o.Host.ToList())
        {
            // Ids are matched ignoring case; a member host missing from hostList is skipped, so
            // Hosts may hold fewer entries than the cluster lists.
            var host = hostList!.Where(x => x.Id.ToUpper() == h.Value.ToUpper()).FirstOrDefault();
            if(host != null)
            {
                Hosts.Add(host);
            }
        }
    }

    // Properties
    public string? Id { get; set; }
    public string? Name { get; set; }
    public List<VMHost> Hosts { get; set; }
}
