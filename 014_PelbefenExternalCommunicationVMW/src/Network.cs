/*
 * Plain network record built from a vSphere network's managed object id and name, optionally with
 * a VLAN id.
 */
using VMware.Vim;

namespace Pelbefen.ExternalCommunication.VMWare;

public class Network
{
    // Constructors
    public Network()
    {
    }
    public Network(VMware.Vim.Network o, string? vlanId = null)
    {
        Id = o.MoRef.Value;
        Name = o.Name;
        VlanId = vlanId;
    }
    /// <summary>
    /// The copy constructor leaves VlanId null.
    /// </summary>
    public Network(Network o)
    {
        Id = o.Id;
        Name = o.Name;
    }

    // Properties
    public string? Id { get; set; }
    public string? Name { get; set; }
    public string? VlanId { get; set; }
}
