/*
 * Lists virtual machine power states, numbered 0 to 2 in order.
 */
namespace Pelbefen.Shared.Virtualization
{
    public enum VirtualMachineStatus
    {
        PoweredOff,
        PoweredOn,
        Suspended
    }
}
