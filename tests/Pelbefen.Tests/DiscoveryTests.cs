/*
 * Tests the VMware discovery types: parsing vCenter tag and category JSON, and linking a tag to
 * its category by the category URN. It also checks that the vCenter inventory service returns
 * empty host and cluster lists when the endpoint accepts TCP connections but never replies. The
 * Hyper-V service is expected to give no clusters and to throw PlatformNotSupportedException for
 * hosts.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging.Abstractions;
using Pelbefen.ExternalCommunication.VMWare;
using Xunit;

namespace Pelbefen.Tests;

public class DiscoveryTests
{
    [Fact]
    public void VCenterTagJson_IsParsedAndLinkedToItsCategoryByUrn()
    {
        var categories = new List<VCategoryTagValue>
        {
            new("""{"value":{"id":"urn:vmomi:InventoryServiceCategory:other:GLOBAL","name":"Other","description":"","cardinality":"SINGLE"}}"""),
            new("""{"value":{"id":"urn:vmomi:InventoryServiceCategory:env:GLOBAL","name":"Environment","description":"Stage","cardinality":"MULTIPLE"}}"""),
        };

        var tag = new VTagValue("""{"value":{"id":"urn:vmomi:InventoryServiceTag:prod:GLOBAL","category_id":"urn:vmomi:InventoryServiceCategory:env:GLOBAL","name":"Production","description":"Live systems"}}""", "vm-42", categories);

        Assert.Equal("vm-42", tag.IdentificationKey);
        Assert.Equal("urn:vmomi:InventoryServiceTag:prod:GLOBAL", tag.VIdUrn);
        Assert.Equal("Production", tag.Name);
        Assert.Equal("Live systems", tag.Description);
        // Assert.Same checks that the tag holds the very category object whose id equals its
        // category_id, not a copy, and not the first category in the list.
        Assert.Same(categories[1], tag.Category);
        Assert.Equal("MULTIPLE", tag.Category.Cardinality);
    }

    [Fact]
    public void VCenterOnALoopbackListener_GivesNoInventory_AndHyperVFailsPlainlyOffWindows()
    {
        // Port 0 lets the operating system pick a free port. The listener accepts connections but
        // sends nothing, so the vCenter client gets no usable reply and the TryGet methods must
        // come back empty instead of throwing.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            var vCenter = new VMWareInventoryService("user", "secret", $"https://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/sdk", NullLogger.Instance);

            Assert.Empty(vCenter.TryGetHosts());
            Assert.Empty(vCenter.TryGetClusters());
        }
        finally
        {
            listener.Stop();
        }

        Assert.Empty(new HyperVInventoryService("user", "secret", "127.0.0.1").TryGetClusters());
        Assert.Throws<PlatformNotSupportedException>(() => new HyperVInventoryService("user", "secret", "127.0.0.1").TryGetHosts());
    }
}
