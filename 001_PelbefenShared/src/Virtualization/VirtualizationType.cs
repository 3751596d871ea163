/*
 * Lists the supported virtualization platforms, numbered 0 to 2 in order.
 */
namespace Pelbefen.Shared.Virtualization
{
    public enum VirtualizationType
    {
        VMWare,
        HyperV,
        RedHatVirtualization
    }
}
