/*
 * Exposes the manufacturer and serial number of one system enclosure CIM instance, each read by
 * name through the WmiObject base.
 */
using Microsoft.Management.Infrastructure;
using Pelbefen.DevicesDiscovery.WMI.Discovery;

namespace Pelbefen.DevicesDiscovery.WMI.Infrastructure;

public class WmiSystemEnclosure(CimInstance instance) : WmiObject(instance), ISystemEnclosure
{
    public string Manufacturer => Property<string>("Manufacturer");

    public string SerialNumber => Property<string>("SerialNumber");

}
