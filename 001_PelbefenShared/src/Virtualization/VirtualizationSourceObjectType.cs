/*
 * Lists virtualization object kinds, numbered 0 to 6 in order across the three lines.
 */
namespace Pelbefen.Shared.Virtualization
{
    public enum VirtualizationSourceObjectType
    {
        VMWareHost, HyperVHost,
        VMWareVirtualMachine, HyperVVirtualMachine, 
        VMWareCluster, VMWareNetwork, VMWareDatastore
    }
}
