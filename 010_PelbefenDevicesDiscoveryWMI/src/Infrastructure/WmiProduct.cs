/*
 * Presents one CIM instance that describes an installed product as IProduct, reading each property
 * by name on every access. InstallDate and InstallDate2 are separate properties. The first is
 * returned as a string and the second as a DateTime, so neither is derived from the other.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiProduct(CimInstance instance) : WmiObject(instance), IProduct
{
    public string? IdentifyingNumber => Property<string>("IdentifyingNumber");
    public string? Version => Property<string>("Version");
    public string? InstallSource => Property<string>("InstallSource");
    public short InstallState => Property<short>("InstallState");
    public string? InstallDate => Property<string>("InstallDate");
    public DateTime InstallDate2 => Property<DateTime>("InstallDate2");
    public string? Language => Property<string>("Language");
    public string? PackageName => Property<string>("PackageName");
    public string? Vendor => Property<string>("Vendor");
}
